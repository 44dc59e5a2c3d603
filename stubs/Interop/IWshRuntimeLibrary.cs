/*
 * Stand-in for the Windows Script Host shell shortcut COM objects (IWshRuntimeLibrary: WshShell,
 * WshShellClass, IWshShortcut from wshom.ocx), which Linux lacks. CreateShortcut(path) returns a
 * shortcut object; if the file exists its fields are read back from it. Save() writes the file as
 * UTF-8 "Name=value" lines (TargetPath, Arguments, WorkingDirectory, Description, IconLocation),
 * not the binary .lnk format. Backslashes in the path are taken as folder separators.
 */
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string FullName;
        public string TargetPath { get; set; } = string.Empty;
        public string Arguments { get; set; } = string.Empty;
        public string WorkingDirectory { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string IconLocation { get; set; } = string.Empty;

        public WshShortcut(string pathLink)
        {
            FullName = Path.DirectorySeparatorChar == '/' ? pathLink.Replace('\\', '/') : pathLink;
            if (!File.Exists(FullName))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FullName, Encoding.UTF8))
            {
                int i = line.IndexOf('=');
                if (i < 0) continue;
                string value = line.Substring(i + 1);
                switch (line.Substring(0, i))
                {
                    case "TargetPath": TargetPath = value; break;
                    case "Arguments": Arguments = value; break;
                    case "WorkingDirectory": WorkingDirectory = value; break;
                    case "Description": Description = value; break;
                    case "IconLocation": IconLocation = value; break;
                }
            }
        }

        public void Save()
        {
            string folder = Path.GetDirectoryName(FullName);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(FullName, string.Format("TargetPath={0}\nArguments={1}\nWorkingDirectory={2}\nDescription={3}\nIconLocation={4}\n",
                TargetPath, Arguments, WorkingDirectory, Description, IconLocation), new UTF8Encoding(false));
        }
    }
}
