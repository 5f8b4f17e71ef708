using UnityEngine;
//used an if/else chain to get a value between -60 and -50
public class Thermometer : BaseSensor
{
	private float time = 60f;
	private int min = -60;
	private int max = -50;
	private int value;
	private bool increasing;

	// Start is called before the first frame update
	void Start()
	{
		value = min;
		increasing = true;
		// Steps every 60 seconds of scaled time.
		InvokeRepeating("ChangeValue", time, time);
	}

	void ChangeValue()
	{
		if (increasing)
		{
			value++;
			// Turns at the bounds, so readings run from -60 to -50.
			if (value >= max)
			{
				increasing = false;
			}
		}
		else
		{
			value--;
			if (value <= min)
			{
				increasing = true;
			}
		}
	}

	public override float[] GetValue()
	{
		return new float[] { value };
	}
}
