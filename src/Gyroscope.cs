using UnityEngine;

public class Gyroscope : BaseSensor
{
	//returns normalized x-z rotation values
	float[] pos = new float[3];
	public override float[] GetValue()
	{
		// Pitch and roll in whole degrees, with a value that rounds to 360 reported as 0.
		pos[0] = Mathf.Round(transform.localRotation.eulerAngles.x);
		pos[1] = Mathf.Round(transform.localRotation.eulerAngles.z);
		for (int i = 0; i < pos.Length; i++)
		{
			if (Mathf.Round(pos[i]) == 360)
			{
				pos[i] = 0;
			}
		}
		return new float[] { pos[0], pos[1] };
	}
}
