/*
 * Backs the console panel: clearing the output text, saving it to a .txt file chosen in a save
 * dialog, and loading a chosen .txt file into the program input field.
 */
using TMPro;
using UnityEngine;
using AnotherFileBrowser.Windows;
using System.IO;

public class ConsoleController : MonoBehaviour
{
    public TMP_Text consoleText;
    public TMP_InputField program;
    public GameObject perseverance;
    
    public void ClearConsole() 
    {
        consoleText.text = "";    
    }

    public void SaveConsole()
    {
        var bp = new BrowserProperties();
        bp.filter = "txt files (*.txt)|*.txt";
        bp.filterIndex = 0;

        new FileBrowser().SaveFileBrowser(bp, "name", ".txt", path =>
        {
            File.WriteAllText(path, consoleText.text );
        });
        Debug.Log("Data saved!");
    }

    public void LoadConsole()
    {
        // Looked up before the dialog opens; the callback runs the program on this controller once
        // the loaded text is in the field.
        EngineController controller = perseverance.GetComponent<EngineController>();
        var bp = new BrowserProperties();
        bp.filter = "txt files (*.txt)|*.txt";
        bp.filterIndex = 0;

        new FileBrowser().OpenFileBrowser(bp, path =>
        {
        //Load code
        var readText = File.ReadAllText(path);
        program.text = readText;
        controller.Run();
        });
       
        Debug.Log("Data Loaded"); 
    }
    
}
