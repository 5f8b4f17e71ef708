using UnityEngine;

//The positon from the mast rotation will be displayed
public class PositionSensor : BaseSensor
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	
	// we return the value of the mast rotation
	public override float[] GetValue()
	{
		// Reports EngineBase.value from this object.
		EngineBase component = GetComponent<EngineBase>();

		return new float[] { component.value };
	}
}
