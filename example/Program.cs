// The engine's part of the simulator: registers the scenes, loads one (1 unless told) and runs its
// frames in real time. Each line on standard input is typed into the console's program field and
// Run is pressed, except 'click NAME', which presses the active button NAME, and 'set NAME VALUE',
// which sets the active slider, input field or dropdown (option index) NAME. A line reaches a scene
// once the scene has run a frame. The file dialog's prompt gets the next typed line. New console text
// is printed as it appears. Ends with the input or Application.Quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // Standard input as the file dialog reads it: the lines that the example has read.
    class TypedLines : TextReader
    {
        public BlockingCollection<string> lines = new BlockingCollection<string>();
        public override string ReadLine() => lines.TryTake(out string line, Timeout.Infinite) ? line : null;
    }

    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 1);
        TextReader input = Console.In;
        TypedLines typed = new TypedLines();
        BlockingCollection<string> lines = typed.lines;
        Console.SetIn(typed);
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        string shown = "", next = null;
        EventSystem scene = null;
        EngineHost.Run(() =>
        {
            // A new scene's EventSystem marks the frame that built it, before its Start methods ran.
            bool ready = EventSystem.current == scene;
            scene = EventSystem.current;
            EngineController console = UnityEngine.Object.FindObjectsOfType<EngineController>().FirstOrDefault();
            if (ready && (next != null || lines.TryTake(out next)))
            {
                try
                {
                    if (Type(next, console)) next = null;
                }
                catch (Exception e)
                {
                    next = null;
                    Debug.LogException(e);
                }
            }
            string text = console != null ? console.consoleText.text : "";
            if (text != shown)
            {
                Console.Write(text.StartsWith(shown) ? text.Substring(shown.Length) : text);
                shown = text;
            }
            return next != null || !lines.IsCompleted;
        });
    }

    // Handles a typed line; false leaves a console line waiting while the scene has no console.
    static bool Type(string line, EngineController console)
    {
        string[] words = line.Split(' ', 3);
        if (words.Length > 1 && (words[0] == "click" || words[0] == "set"))
        {
            Selectable control = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == words[1] && s is Button == (words[0] == "click"));
            if (control == null) Console.Error.WriteLine("No active control to " + words[0] + " named " + words[1]);
            else if (control is Button button) button.onClick.Invoke();
            else if (control is Slider slider) slider.value = float.Parse(words[2]);
            else if (control is InputField field) field.text = words[2];
            else if (control is TMP_InputField tmpField) tmpField.text = words[2];
            else if (control is TMP_Dropdown dropdown) dropdown.value = int.Parse(words[2]);
            return true;
        }
        if (console == null) return false;
        console.program.text = line;
        GameObject.Find("Run").GetComponent<Button>().onClick.Invoke();
        return true;
    }
}
