using UnityEngine;
//used a if/else chain between 80 and 99
public class Humiditymeter : BaseSensor
{
	private float time = 60f;
	private int min = 80;
	private int max = 99;
	private int value;
	private bool increasing;

	// Start is called before the first frame update
	void Start()
	{
		value = min;
		increasing = true;
		// First step after 60 seconds, then every 60 of scaled time. Invoked by name, so renaming
		// ChangeValue stops it.
		InvokeRepeating("ChangeValue", time, time);
	}

	// Update is called once per frame
	void Update()
	{

	}

	void ChangeValue()
	{
		if (increasing)
		{
			value++;
			// The value turns at the bounds, so readings run from 80 to 99.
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
