// The engine's part of the simulator: registers the scenes, loads one (1 unless told) and runs its
// frames in real time. Each line on standard input is typed into the console's program field and
// Run is pressed; new console text is printed as it appears. Ends with the input or Application.Quit.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 1);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        string shown = "";
        EngineHost.Run(() =>
        {
            EngineController console = UnityEngine.Object.FindObjectsOfType<EngineController>().FirstOrDefault();
            if (console != null && lines.TryTake(out string line))
            {
                console.program.text = line;
                try
                {
                    GameObject.Find("Run").GetComponent<Button>().onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            string text = console != null ? console.consoleText.text : "";
            if (text != shown)
            {
                Console.Write(text.StartsWith(shown) ? text.Substring(shown.Length) : text);
                shown = text;
            }
            return !lines.IsCompleted;
        });
    }
}
