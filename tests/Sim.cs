// Test helpers: load the example's scenes, step frames with a fixed delta, type console lines.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Sim
{
    public static int Port;

    static Sim()
    {
        Scenes.Register();
        using (UdpClient probe = new UdpClient(0)) Port = Scenes.UdpPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    // Loads a scene as the example does, with nothing carried over from an earlier test, and runs
    // its first frame.
    public static void Load(int scene)
    {
        Settle();
        CollisionDetect.collision = null;
        DataOnLoad.data = null;
        DataOnLoad.loadedPath = null;
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        EngineHost.Step(0);
        EngineHost.Step(0.02f);
        Settle();
    }

    // Waits until each started UDP server listens: a scene torn down before its server's thread has
    // bound the port would leave the port taken, and the next scene's server would fail on it.
    public static void Settle()
    {
        foreach (UDPServer server in UnityEngine.Object.FindObjectsOfType<UDPServer>().Where(s => s.processMessage != null))
            for (int i = 0; i < 500 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == server.port); i++) Thread.Sleep(10);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) EngineHost.Step(0.02f);
    }

    public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().First();

    public static GameObject Find(string name) => GameObject.Find(name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static void Click(string name) => Get<Button>(name).onClick.Invoke();

    // Types a line into the console, presses Run and returns the reply without its time stamp.
    public static string Type(string line)
    {
        Get<EngineController>().program.text = line;
        Click("Run");
        return Get<EngineController>().consoleText.text.TrimEnd('\n').Split('\n').Last().Substring(9);
    }

    // Answers the file dialog's prompt with a path.
    public static void Answer(string path) => Console.SetIn(new StringReader(path + "\n"));

    public static string TempFile(string extension) => Path.Combine(Directory.CreateTempSubdirectory().FullName, "file" + extension);
}
