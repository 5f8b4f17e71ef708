/*
 * Shows a velocity reading: Start finds the sensor named after the title text plus Vel, and Update
 * writes its first value into the input field each frame, rounded to a whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VelocitySensorControlls : MonoBehaviour
{
    public TMP_Text title;
    public TMP_InputField inputField;
    
    private string sensorName;

    private BaseSensor sensorPos;

    // Start is called before the first frame update
    void Start()
    {
        
        sensorName = title.text;
        sensorPos = FindSensor(sensorName + "Vel");
        

    }

    // Update is called once per frame
    void Update()
    {
      
        inputField.text = System.Math.Round(sensorPos.GetValue()[0]).ToString();
    }

    /// <summary>
    /// Returns the first active sensor whose name matches case-insensitively, or null.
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
