using UnityEngine;

// This is the base class for our sensors
// Any new sensor is supposed to be a child of this class and implement the GetValue function
public class BaseSensor : MonoBehaviour
{
	public string name;
	
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	// This function returns all the values of the sensor
	public virtual float[] GetValue()
	{
		// The default is a single 0.
		return new float[1];
	}

	/// <summary>
	/// Values are joined by single spaces, e.g. {1.5, 2} gives "1.5 2".
	/// </summary>
	public string GetValueText()
	{
		float[] valueArray = GetValue();
		string result = "";

		for (int i = 0; i < valueArray.Length; i++)
		{
			result += valueArray[i].ToString();

			if (i < valueArray.Length - 1)
			{
				result += " ";
			}
		}

		return result;
	}
}
