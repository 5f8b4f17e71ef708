/*
 * Sets Time.timeScale from button indices: 1 pauses, 2 reads the slider value and plays at that
 * scale, and 3 plays at normal speed. StopButton reloads the scene and data of the last loaded
 * save file, or else restarts the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class TimeControll : MonoBehaviour
{

	private int speedScaling;
	public Slider slider;
	public SaveSystem saveSystem;

	public void TimeController(int index)
	{
		switch (index)
		{
			case 1:
				Time.timeScale = 0;
				break;

			// play
			case 2:
				SliderChange();
				Time.timeScale = speedScaling;
				break;

			// Fastforward
			case 3:
				Time.timeScale = 1;
				break;

			default:
				break;
		}
	}

	//When a value of slider is changed the speedscaling goes with it
	public void SliderChange()
	{
		// The cast truncates, so 2.7 gives 2.
		speedScaling = (int)slider.value;
	}

	public void StopButton()
	{
		if (DataOnLoad.loadedPath != null)
		{
			string json = System.IO.File.ReadAllText(DataOnLoad.loadedPath);
			DataOnLoad.data = JsonUtility.FromJson<UISettingsSaveData>(json);

			SceneManager.LoadScene(DataOnLoad.data.Scene);
		}
		else
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
}
