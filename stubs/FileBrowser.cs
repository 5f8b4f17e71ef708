// Stand-in for the AnotherFileBrowser.Windows dialog library: the dialog is a prompt on the console
// that reads the chosen path from standard input; an empty line or the end of input cancels.
using System;

namespace AnotherFileBrowser.Windows
{
    public class BrowserProperties
    {
        public string filter;
        public int filterIndex;
    }

    public class FileBrowser
    {
        public void OpenFileBrowser(BrowserProperties browserProperties, Action<string> filepath)
        {
            Ask("Open file (" + browserProperties.filter + "): ", filepath);
        }

        public void SaveFileBrowser(BrowserProperties browserProperties, string filename, string extension, Action<string> filepath)
        {
            Ask("Save " + filename + extension + " as (" + browserProperties.filter + "): ", filepath);
        }

        static void Ask(string prompt, Action<string> filepath)
        {
            Console.Write(prompt);
            string path = Console.ReadLine();
            if (!string.IsNullOrEmpty(path)) filepath(path);
        }
    }
}
