/*
 * Reports the local x and z Euler tilts rounded to whole degrees, with a rounded 360 reported as
 * 0, so 359.6 reads 0.
 */
using UnityEngine;

public class Gyroscope : BaseSensor
{
	//returns normalized x-z rotation values
	float[] angles = new float[3];
	public override float[] GetValue()
	{
		angles[0] = Mathf.Round(transform.localRotation.eulerAngles.x);
		angles[1] = Mathf.Round(transform.localRotation.eulerAngles.z);
		for (int i = 0; i < angles.Length; i++)
		{
			if (Mathf.Round(angles[i]) == 360)
			{
				angles[i] = 0;
			}
		}
		return new float[] { angles[0], angles[1] };
	}
}
