/*
 * Copies the files of one folder into another, creating the target as needed and overwriting files
 * with the same name, and optionally recurses into subfolders.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalvinor.Quamevel.Library
{
    public class DirectoryUtil
    {

        /// <summary>
        /// When sourceFolder does not exist, only destFolder is created, giving an empty folder and
        /// no error. Each subfolder is copied by a recursive call into destFolder plus the
        /// subfolder's name, and copySubDirs is passed down.
        /// </summary>
        public static void CopyFile(string sourceFolder, string destFolder, bool copySubDirs)
        {
            try
            {
                DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceFolder);
                if (sourceDirInfo.Exists)
                {
                    if (!Directory.Exists(destFolder))
                    {
                        Directory.CreateDirectory(destFolder);
                    }

                    FileInfo[] files = sourceDirInfo.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        string temppath = Path.Combine(destFolder, file.Name);
                        file.CopyTo(temppath, true);
                    }

                    if (copySubDirs)
                    {
                        DirectoryInfo[] subDirs = sourceDirInfo.GetDirectories();
                        foreach (DirectoryInfo subdir in subDirs)
                        {
                            string temppath = Path.Combine(destFolder, subdir.Name);
                            CopyFile(subdir.FullName, temppath, copySubDirs);
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(destFolder);
                }
            }
            catch (Exception Ex)
            {

                // Any failure is rethrown as a plain Exception whose message is the original's
                // ToString text, so callers cannot catch it by the original type.
                throw new Exception(Ex.ToString());
            }
        }
    }
}
