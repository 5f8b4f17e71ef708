using System.Collections.Generic;
using UnityEngine;
using AnotherFileBrowser.Windows;
using System.IO;
using System.Globalization;

public class SaveMaze : MonoBehaviour
{
    public GameObject Maze;

    public void SaveMazeToTXT()
    {
        List<string> lines = new List<string>();

        for (int i = 0; i < Maze.transform.childCount; i++)
        {
            // Positions are stored divided by 4, so a child at x = 8 writes 2. One "x,z" line is
            // written per child, with '.' as the decimal separator on any machine locale.
            float x = Maze.transform.GetChild(i).transform.localPosition.x / 4;
            float z = Maze.transform.GetChild(i).transform.localPosition.z / 4;

            string line = x.ToString(CultureInfo.InvariantCulture) + "," + z.ToString(CultureInfo.InvariantCulture);
            lines.Add(line);
        }

        var bp = new BrowserProperties();
        bp.filter = "txt files (*.txt)|*.txt";
        bp.filterIndex = 0;

        // Lines are gathered first, and the file is written only if the dialog returns a path.
        new FileBrowser().SaveFileBrowser(bp, "Maze", ".txt", path =>
        {
            System.IO.File.WriteAllLines(path, lines);
        });
    }
}
