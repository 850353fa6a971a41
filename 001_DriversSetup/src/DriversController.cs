using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using IOBasic;

namespace DriversSetup
{
    /// <summary>
    /// Reads the driver package's drivers for one ODM, model and OS, and installs them. The package
    /// is Drivers.ini in the folder SetStart recorded (DriverPath), else in this program's folder.
    /// </summary>
    class DriversController
    {
        public const string PackageFileName = "Drivers.ini";

        public List<DriverInfo> Drivers { get; private set; }

        public DriversController(string odm, string modelName, string osMainVer)
        {
            Drivers = new List<DriverInfo>();
            int count;
            int.TryParse(GetSettings.ReadIniKey("Package", "Drivers", null, PackageFile), out count);
            for (int i = 1; i <= count; i++)
            {
                Dictionary<string, string> section = GetSettings.Sort(GetSettings.ReadIniAllKeys("Driver" + i, PackageFile));
                if (!Fits(section, "ODM", odm) || !Fits(section, "Model", modelName) || !Fits(section, "OS", osMainVer))
                {
                    continue;
                }

                BasicData.DriverNecessity level;
                Enum.TryParse(Value(section, "Level"), true, out level);
                Drivers.Add(new DriverInfo
                {
                    Name = Value(section, "Name"),
                    Level = level,
                    Directory = System.IO.Path.GetFullPath(FileIO.Combine(PackageDir, Value(section, "Directory"))),
                    Path = Value(section, "Path"),
                    Arg = Value(section, "Arg"),
                    Rem = Value(section, "Rem"),
                    HardID = Value(section, "HardID"),
                    ShownIndex = Drivers.Count,
                });
            }

            foreach (DriverInfo driver in Drivers)
            {
                driver.Count = Drivers.Count;
                driver.IsLast = driver.ShownIndex == Drivers.Count - 1;
            }
        }

        public static string PackageDir
        {
            get
            {
                string dir = RegEditerBase.ReadProductValue("DALRAVIA", "DriverPath") as string;
                return string.IsNullOrEmpty(dir) ? Application.StartupPath : dir;
            }
        }

        public static string PackageFile
        {
            get { return FileIO.Combine(PackageDir, PackageFileName); }
        }

        /// <summary>
        /// The package's target for a key, or null when it has none.
        /// </summary>
        public static string Target(string key)
        {
            string value = GetSettings.ReadIniKey("Package", key, null, PackageFile);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Runs the driver's Path with its Arg in its Directory and waits for it. Exit code 0 is
        /// Installed, anything else Failed.
        /// </summary>
        public void Install(DriverInfo driver)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = FileIO.Combine(driver.Directory, driver.Path);
                process.StartInfo.Arguments = driver.Arg;
                process.StartInfo.WorkingDirectory = driver.Directory;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                process.WaitForExit();
                driver.Status = process.ExitCode == 0 ? BasicData.InstallStatus.Installed : BasicData.InstallStatus.Failed;
            }
            catch (Exception e)
            {
                FileIO.AppendToErrorLog(e, "DriversSetup");
                driver.Status = BasicData.InstallStatus.Failed;
            }
        }

        private static string Value(Dictionary<string, string> section, string key)
        {
            string value;
            return section.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// An empty list fits everything; else one entry must equal the value.
        /// </summary>
        private static bool Fits(Dictionary<string, string> section, string key, string current)
        {
            string list = Value(section, key);
            return list == "" || Array.Exists(list.Split(','), x => string.Equals(x.Trim(), current, StringComparison.OrdinalIgnoreCase));
        }
    }
}
