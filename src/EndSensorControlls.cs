/*
 * Mirrors three sensors whose names are the title text plus Min, Max and Pos. Start resolves them
 * once. Each frame, each toggle is on only when its sensor's first value is exactly 1, and the
 * field shows the Pos sensor's first value rounded to a whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndSensorControlls : MonoBehaviour
{
    public TMP_Text title;
    public TMP_InputField inputField;
    public Toggle toggleMin, toggleMax;
    
    private string sensorName;

    private BaseSensor sensorMin, sensorMax, sensorPos;

    // Start is called before the first frame update
    void Start()
    {
        sensorName = title.text;
        sensorMin = FindSensor(sensorName + "Min");
        sensorMax = FindSensor(sensorName + "Max");
        sensorPos = FindSensor(sensorName + "Pos");

    }

    // Update is called once per frame
    void Update()
    {
        if(sensorMin.GetValue()[0] == 1f)
        {
            toggleMin.isOn = true;
        }
        else
        {
            toggleMin.isOn = false;
        }
         if(sensorMax.GetValue()[0] == 1f)
        {
            toggleMax.isOn = true;
        }
        else
        {
            toggleMax.isOn = false;
        }

        inputField.text = System.Math.Round(sensorPos.GetValue()[0]).ToString();
    }

    /// <summary>
    /// Scans all active BaseSensor objects and returns the first whose name matches
    /// case-insensitively, or null when none does; if several share a name, whichever the search
    /// yields first wins.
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
