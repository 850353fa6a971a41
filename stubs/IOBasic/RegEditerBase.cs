// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace IOBasic
{
    /// <summary>
    /// Product values live under HKEY_CURRENT_USER\SOFTWARE\&lt;product&gt;. Each write also stamps
    /// the key with the time it was written (LastStartingTime reads it back).
    /// </summary>
    public class RegEditerBase
    {
        private const string TimeValue = "LastWriteTime";
        private const string RunKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string PolicyKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System";
        private const string UACFile = "UAC.dat";

        /// <summary>
        /// Release numbers from which each .NET Framework 4.x version on.
        /// </summary>
        private static readonly int[] NetReleases = { 528040, 461808, 461308, 460798, 394802, 394254, 393295, 379893, 378675, 378389 };
        private static readonly double[] NetVersions = { 4.8, 4.72, 4.71, 4.7, 4.62, 4.61, 4.6, 4.52, 4.51, 4.5 };

        public static double GetNetVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"))
            {
                object release = key == null ? null : key.GetValue("Release");
                for (int i = 0; release is int && i < NetReleases.Length; i++)
                {
                    if ((int)release >= NetReleases[i])
                    {
                        return NetVersions[i];
                    }
                }
            }
            return 0;
        }

        public static bool WriteProductValue(string product, string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + product))
            {
                key.SetValue(name, value);
                key.SetValue(TimeValue, DateTime.Now.ToString("o"));
            }
            return true;
        }

        /// <summary>
        /// The value, or null when the key or the value is missing.
        /// </summary>
        public static object ReadProductValue(string product, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + product))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        /// <summary>
        /// When a value of the product was last written; DateTime.MinValue when never.
        /// </summary>
        public static DateTime LastStartingTime(string product)
        {
            DateTime time;
            return DateTime.TryParse(ReadProductValue(product, TimeValue) as string, null, DateTimeStyles.RoundtripKind, out time) ? time : DateTime.MinValue;
        }

        public static void DelProductKeys(string product)
        {
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\" + product, false);
        }

        /// <summary>
        /// Starts the program at logon with the -atsm switch, or stops doing so.
        /// </summary>
        public static void AutoStart(string exePath, string product, bool isOn)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (isOn)
                {
                    key.SetValue(product, "\"" + exePath + "\" -atsm");
                }
                else
                {
                    key.DeleteValue(product, false);
                }
            }
        }

        /// <summary>
        /// True when the registry value equals the target version, or is later and later works.
        /// Versions compare part by part.
        /// </summary>
        public static bool CheckVersion(IOBasicData.RegRoot root, string subkey, string key, string targetVer, bool ifLaterWorks)
        {
            RegistryHive hive = (RegistryHive)Enum.Parse(typeof(RegistryHive), root.ToString().Substring(5).Replace("_", ""), true);
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey sub = baseKey.OpenSubKey(subkey))
            {
                Version current, target;
                if (sub == null || !Version.TryParse(Convert.ToString(sub.GetValue(key)), out current) || !Version.TryParse(targetVer, out target))
                {
                    return false;
                }
                return current == target || (ifLaterWorks && current > target);
            }
        }

        /// <summary>
        /// Keeps the UAC setting in a file in the given folder, once, so that the setting from
        /// before the first step survives the steps' restarts.
        /// </summary>
        public static bool RecordUAC(string dir)
        {
            string file = Path.Combine(dir, UACFile);
            if (!File.Exists(file))
            {
                File.WriteAllText(file, Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\" + PolicyKey, "EnableLUA", 1)));
            }
            return true;
        }

        public static bool RestoreUAC(string dir)
        {
            string file = Path.Combine(dir, UACFile);
            if (!File.Exists(file))
            {
                return false;
            }
            Registry.SetValue("HKEY_LOCAL_MACHINE\\" + PolicyKey, "EnableLUA", int.Parse(File.ReadAllText(file).Trim()));
            return true;
        }

        public static bool ClearUACFile(string dir)
        {
            File.Delete(Path.Combine(dir, UACFile));
            return true;
        }

        public static void DisabledUAC()
        {
            Registry.SetValue("HKEY_LOCAL_MACHINE\\" + PolicyKey, "EnableLUA", 0);
        }
    }
}
