// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System;
using Microsoft.Win32;

namespace IOBasic
{
    public static class SysBasic
    {
        /// <summary>
        /// True when the machine has started since the given time, that is, this is the first run
        /// after a boot.
        /// </summary>
        public static bool IsFirstRunning(DateTime lastStart)
        {
            DateTime bootTime = DateTime.Now - TimeSpan.FromMilliseconds((uint)Environment.TickCount);
            return lastStart < bootTime;
        }

        /// <summary>
        /// Turns Windows' fast startup on for "TRUE", off for anything else.
        /// </summary>
        public static void FastStartup(string isOn)
        {
            Registry.SetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Power", "HiberbootEnabled", isOn.Trim().ToUpper() == "TRUE" ? 1 : 0);
        }
    }
}
