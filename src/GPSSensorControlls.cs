/*
 * Shows one sensor in three fields. Start finds the sensor whose name matches the title text, and
 * Update writes its first three values into the X, Y and Z fields each frame, rounded to whole
 * numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GPSSensorControlls : MonoBehaviour
{
    public TMP_Text title;
    public TMP_InputField inputFieldX;
    public TMP_InputField inputFieldY;
    public TMP_InputField inputFieldZ;
    
    private string sensorName;

    private BaseSensor GPSSensor;

    // Start is called before the first frame update
    void Start()
    {
        
        sensorName = title.text;
        GPSSensor = FindSensor(sensorName);
        

    }

    // Update is called once per frame
    void Update()
    {
      // Math.Round rounds halves to even here, so 2.5 shows as 2 and 3.5 as 4.
      inputFieldX.text = System.Math.Round(GPSSensor.GetValue()[0]).ToString();
      inputFieldY.text = System.Math.Round(GPSSensor.GetValue()[1]).ToString();
      inputFieldZ.text = System.Math.Round(GPSSensor.GetValue()[2]).ToString();
    }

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
