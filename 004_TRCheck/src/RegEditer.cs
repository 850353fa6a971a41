using System;
using System.Windows.Forms;
using Microsoft.Win32;
using IOBasic;

namespace TRCheck
{
    class RegEditer : RegEditerBase
    {
        public static bool RecordUAC()
        {
            return RegEditerBase.RecordUAC(IOBasic.IOBasicData.AppDir);
        }

        public static bool RestoreUAC()
        {
            return RegEditerBase.RestoreUAC(IOBasic.IOBasicData.AppDir);
        }

        public static bool ClearUACFile()
        {
            return RegEditerBase.ClearUACFile(IOBasic.IOBasicData.AppDir);
        }

        /// <summary>
        /// Write Index for Last Execution Step
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool WriteListIndex(int index)
        {
            // The step index is stored under a product key, separate from the keys DelProductKeys
            // clears under the plain product name. ClearReg removes both.
            return RegEditerBase.WriteProductValue("DALRAVIA\\" + Application.ProductName, "LastIndex", index);
        }

        /// <summary>
        /// Read Index for Last Execution Step
        /// </summary>
        /// <returns></returns>
        public static int ReadListIndex()
        {
            // A missing or non-integer value gives -1, meaning no step has run yet.
            int result = -1;
            try
            {
                result = (int)RegEditerBase.ReadProductValue("DALRAVIA\\" + Application.ProductName, "LastIndex");
            }
            catch { return -1; }
            return result;
        }

        /// <summary>
        /// Read Last Execution Time
        /// </summary>
        /// <returns></returns>
        public static DateTime LastStartingTime()
        {
            return RegEditerBase.LastStartingTime("DALRAVIA\\" + Application.ProductName);
        }

        /// <summary>
        /// Set Auto Start
        /// </summary>
        /// <param name="isOn"></param>
        public static void AutoStart(bool isOn)
        {
            RegEditerBase.AutoStart(Application.ExecutablePath, Application.ProductName, isOn);
        }

        /// <summary>
        /// Set FIle Deltion Once on Starup
        /// </summary>
        /// <param name="isOn"></param>
        public static void DelFileOnce(bool isOn)
        {
            try
            {
                // RunOnce under HKLM needs administrator rights. Errors are logged, not thrown.
                RegistryKey add = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce");

                if (isOn)
                {
                    // The command removes C:\log quietly and recursively at the next logon.
                    add.SetValue(Application.ProductName.Trim() + "LogClear", "cmd.exe /q /c rd /s /q \"C:\\log\"");
                }
                else
                {
                    add.DeleteValue(Application.ProductName.Trim() + "LogClear", false);
                }

                add.Close();
            }
            catch (Exception e)
            {
                FileIO.AppendToErrorLog(new Exception("TRCheck." + nameof(RegEditer) + "." + nameof(DelFileOnce), e));
            }
        }//Del Folder Once on Startup

        public static void ClearReg()
        {
            RegEditerBase.DelProductKeys(Application.ProductName);
            RegEditerBase.DelProductKeys("DALRAVIA\\" + Application.ProductName);
        }

        public static bool CheckVersion(string root, string subkey, string key, string targetVer, bool ifLaterWorks)
        {
            // The root must match an IOBasicData.RegRoot name exactly, or Enum.Parse throws.
            return RegEditerBase.CheckVersion((IOBasicData.RegRoot)Enum.Parse(typeof(IOBasicData.RegRoot), root), subkey, key, targetVer, ifLaterWorks);
        }
    }
}
