using UnityEngine;

public class Compass : BaseSensor
{
	// Start is called before the first frame update
	void Start()
	{

	}

	//Update is called once per frame
	void Update()
	{

	}

	// we return the rotation value
	public override float[] GetValue()
	{
		// World yaw in degrees, in [0,360).
		float compassRotation = transform.rotation.eulerAngles.y;

		return new float[] { compassRotation };
	}
}
