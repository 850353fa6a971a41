// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System;

namespace IOBasic
{
    public static class IOBasicData
    {
        /// <summary>
        /// Registry roots as Setting.ini names them (RegCheckRoot).
        /// </summary>
        public enum RegRoot
        {
            HKEY_CLASSES_ROOT,
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE,
            HKEY_USERS,
        }

        /// <summary>
        /// The running program's folder.
        /// </summary>
        public static string AppDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
