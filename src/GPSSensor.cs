using UnityEngine;

// Gauge that indicates the local position of the rover in relation to its origin
public class GPSSensor : BaseSensor
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	// we return the local position coordinates and record them with values rounded to one decimal
	float[] pos = new float[3];
	public override float[] GetValue()
	{
		// Rounded to one decimal, e.g. 3.14 gives 3.1.
		pos[0] = (float)System.Math.Round(transform.localPosition.x, 1);
		pos[1] = (float)System.Math.Round(transform.localPosition.y, 1);
		pos[2] = (float)System.Math.Round(transform.localPosition.z, 1);

		// A new array is returned each call, so callers cannot alter pos.
		return new float[] { pos[0], pos[1], pos[2] };
	}
}
