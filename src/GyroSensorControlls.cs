/*
 * Shows the first two values of the sensor named by the title text. Each frame the first value
 * goes to the X field and the second to the Z field, both rounded to whole numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GyroSensorControlls : MonoBehaviour
{
    public TMP_Text title;
    public TMP_InputField inputFieldX;
    public TMP_InputField inputFieldZ;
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
        inputFieldX.text = System.Math.Round(sensor.GetValue()[0]).ToString();
        inputFieldZ.text = System.Math.Round(sensor.GetValue()[1]).ToString();
    }

     /// <summary>
     /// Case-insensitive name search over active sensors; returns null when no name matches.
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
