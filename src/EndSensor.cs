using UnityEngine;

public class EndSensor : BaseSensor
{
	Vector3 switchAxis; // selects the axis the rotation switch will be performed on

	public enum EndSensorDirection // determines the direction to be compared to with the EndSensor
	{ minimum, maximum }

	public EndSensorDirection endSensorDirection = EndSensorDirection.minimum;

	// Start is called before the first frame update
	void Start()
	{

	}

	//Update is called once per frame
	void Update()
	{

	}

	// we return 1 when the joint is at the selected end, else 0
	public override float[] GetValue()
	{
		// Limits are read on every call, so changes loaded from the joint file take effect.
		EngineBase endBase = GetComponent<EngineBase>();
		switchAxis = endBase.axis;
		float endAngle = endBase.maximum;
		if (endSensorDirection == EndSensorDirection.minimum)
		{
			endAngle = endBase.minimum;
		}
		// Unity's quaternion equality allows only a tiny tolerance, so the joint must sit almost
		// exactly on the limit.
		if (transform.localRotation == Quaternion.AngleAxis(endAngle, switchAxis))
		{
			return new float[] { 1 };
		}
		return new float[] { 0 };
	}
}
