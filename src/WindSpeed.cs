using UnityEngine;
//used an if/else chain to get a value between 15 and 35
public class WindSpeed : BaseSensor
{
	private float time = 60f;
	private int min = 15;
	private int max = 35;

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
			// Turns at the bounds, so readings run from 15 to 35.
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
