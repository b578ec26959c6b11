// Stand-in for the SimpleDiskUtils native plug-in: free space in MB of the drive holding the app's data folder, from System.IO.DriveInfo.
using System;
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
    public static class DiskUtils
    {
        /// <summary>
        /// isExternalStorage is ignored; the answer is always the free space of the drive holding
        /// persistentDataPath.
        /// </summary>
        public static int CheckAvailableSpace(bool isExternalStorage = true)
        {
            string path = WithSeparator(Path.GetFullPath(string.IsNullOrEmpty(Application.persistentDataPath) ? "." : Application.persistentDataPath));
            DriveInfo best = new DriveInfo(Path.GetPathRoot(path));
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string root = WithSeparator(drive.RootDirectory.FullName);
                if (drive.IsReady && path.StartsWith(root, StringComparison.Ordinal) && root.Length > WithSeparator(best.RootDirectory.FullName).Length)
                {
                    best = drive;
                }
            }
            return (int)(best.AvailableFreeSpace / (1024 * 1024));
        }

        private static string WithSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
