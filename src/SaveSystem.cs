/*
 * Loads UI and rover settings from a chosen JSON file, keeps them in the static DataOnLoad holder
 * across a scene load, and reloads the scene index stored in the file. In the next scene's Start,
 * SaveSystem hands the held data to UISettings and clears it, so it is applied once per load.
 */
using UnityEngine;
using AnotherFileBrowser.Windows;
using JetBrains.Annotations;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// JsonUtility maps the JSON keys onto these public field names.
/// </summary>
[Serializable]
public class UISettingsSaveData
{
    public float[] Tire;
    public float[] Wheel;
    public float[] Arm;
    public float[] Mast;
    public int Scene;
    public Vector3 roverPosition;
    public Quaternion roverRotation;
    public Vector3[] Maze;
    public float[] TireSlider;
    public float[] WheelSlider;
    public float[] ArmSlider;
    public float[] MastSlider;
    public float roverSpeed;
    public float steerRadius;
}

public class SaveSystem : MonoBehaviour
{
    public GameObject UIPanel;

    private void Start()
    {
        UISettingsSaveData data = DataOnLoad.data;

        if (data != null)
        {
            UIPanel.GetComponent<UISettings>().SetDataFromLoad(data);
            DataOnLoad.data = null;
        }
    }

    public void LoadData()
    {
        var bp = new BrowserProperties();
        bp.filter = "json files (*.json)|*.json";
        bp.filterIndex = 0;

        new FileBrowser().OpenFileBrowser(bp, path =>
        {
            string json = System.IO.File.ReadAllText(path);
            DataOnLoad.data = JsonUtility.FromJson<UISettingsSaveData>(json);

            SceneManager.LoadScene(DataOnLoad.data.Scene);

            DataOnLoad.loadedPath = path;
        });

        Debug.Log("Data Loaded");
        Debug.Log(DataOnLoad.loadedPath);
    }

}
