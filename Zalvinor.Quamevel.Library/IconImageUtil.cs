/*
 * Builds a desktop .lnk shortcut through the Windows Script Host COM objects, setting its target,
 * arguments, description and icon, and reports the outcome as a bool instead of throwing.
 */
using System;
using System.IO;

namespace Zalvinor.Quamevel.Library
{
    public static class IconImageUtil
    {
        /// <summary>
        /// 바탕화면에 {name}.lnk 바로가기를 만듭니다 (대상 url, 인자 param, 아이콘 imgPath). 실패하면 false.
        /// </summary>
        public static bool CreateShortCut(string url, string param, string imgPath, string name)
        {
            try
            {
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                // The as-cast gives null for an object that is not a shortcut, so the TargetPath
                // assignment would throw into the catch below and return false.
                IWshRuntimeLibrary.IWshShortcut shortCut = shell.CreateShortcut(Path.Combine(desktop, name + ".lnk")) as IWshRuntimeLibrary.IWshShortcut;
                shortCut.TargetPath = url;
                shortCut.Arguments = param;
                shortCut.Description = name;
                shortCut.IconLocation = imgPath;
                shortCut.Save();
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }
    }
}
