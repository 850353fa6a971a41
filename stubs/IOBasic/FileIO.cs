// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System;
using System.Diagnostics;
using System.IO;

namespace IOBasic
{
    public static class FileIO
    {
        /// <summary>
        /// C:\log on Windows; elsewhere the folder named by IOBASIC_LOG_DIR, or "log" in the temp
        /// folder.
        /// </summary>
        private static string LogFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("IOBASIC_LOG_DIR");
                if (!string.IsNullOrEmpty(dir))
                {
                    return dir;
                }
                return Path.DirectorySeparatorChar == '\\' ? "C:\\log" : Path.Combine(Path.GetTempPath(), "log");
            }
        }

        /// <summary>
        /// Turns a path written with backslashes into one this system can open.
        /// </summary>
        private static string Resolve(string path)
        {
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static bool Exists(string path, out string fullPath)
        {
            fullPath = Resolve(path);
            return File.Exists(fullPath) || Directory.Exists(fullPath);
        }

        public static bool Exists(string name, out string fullPath, string dir)
        {
            return Exists(Combine(dir, name), out fullPath);
        }

        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public static void AppendToLog(string fileName, string text)
        {
            CreateLogFolder();
            File.AppendAllText(Path.Combine(LogFolder, fileName), text + Environment.NewLine);
        }

        public static void AppendToTimeLog(string fileName, string text)
        {
            AppendToLog(fileName, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + text);
        }

        public static void AppendToErrorLog(Exception e, string source = null)
        {
            AppendToTimeLog("Error.log", (source == null ? "" : source + "\t") + e);
        }

        public static void CreateLogFolder()
        {
            Directory.CreateDirectory(LogFolder);
        }

        public static void DeleteLogFolder()
        {
            if (Directory.Exists(LogFolder))
            {
                Directory.Delete(LogFolder, true);
            }
        }

        /// <summary>
        /// Deletes every file in the log folder except the named ones.
        /// </summary>
        public static void ClearLogsExclude(string[] keep)
        {
            if (!Directory.Exists(LogFolder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(LogFolder))
            {
                if (Array.IndexOf(keep, Path.GetFileName(file)) < 0)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Opens the log folder in the desktop shell (explorer.exe on Windows, xdg-open elsewhere);
        /// false when it cannot.
        /// </summary>
        public static bool OpenLogFolder()
        {
            try
            {
                CreateLogFolder();
                Process.Start(Path.DirectorySeparatorChar == '\\' ? "explorer.exe" : "xdg-open", "\"" + LogFolder + "\"");
                return true;
            }
            catch (Exception e)
            {
                AppendToErrorLog(e, "OpenLogFolder");
                return false;
            }
        }
    }
}
