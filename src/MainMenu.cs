/*
 * Drives the main menu: loading scenes by build index, quitting, and showing or hiding the start
 * panel while dimming the background image to half opacity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public void StartScene(int index)
    {
        // Going to scene 0 clears the stored load path before the scene changes.
        if(index == 0) DataOnLoad.loadedPath = null;
        SceneManager.LoadScene(index);
    }
    public GameObject MainMenuPanel, StartMenuPanel;
    public void QuitApp()
    {
        Debug.Log("App quit");
        Application.Quit();
    }

    public void StartButton()
    {
        
        StartMenuPanel.SetActive(true);
        GameObject.Find("MenuBackgroundImage").GetComponent<CanvasGroup>().alpha = 0.5f;
    }
    
    public void BackButton()
    {
        GameObject.Find("MenuBackgroundImage").GetComponent<CanvasGroup>().alpha = 1f;
        StartMenuPanel.SetActive(false);
    }
}
