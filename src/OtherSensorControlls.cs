using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OtherSensorControlls : MonoBehaviour
{
    public TMP_Text title;
    public TMP_InputField inputField;
    
    private string sensorName;

    private BaseSensor sensor;

    // Start is called before the first frame update
    void Start()
    {
        sensorName = title.text;
        sensor = FindSensor(sensorName);
    }

    // Update is called once per frame
    void Update()
    {
        // A title that names no sensor leaves the field as it is.
        if (sensor == null) return;
        // Only the sensor titled exactly "Velocity" gets two decimals; all others are rounded to
        // whole numbers.
        if(sensorName == "Velocity")
        {
            inputField.text = System.Math.Round(sensor.GetValue()[0], 2).ToString();
            return;
        }
        inputField.text = System.Math.Round(sensor.GetValue()[0]).ToString();
    }

    /// <summary>
    /// Returns the first case-insensitive name match, or null.
    /// </summary>
    public BaseSensor FindSensor(string title)
    {
        BaseSensor[] Sensors = FindObjectsOfType<BaseSensor>();
        foreach(var sensor in Sensors)
        {
            if(sensor.name.ToLower() == title.ToLower())
            {
                return sensor;
            }
        }
        return null;
    }
}
