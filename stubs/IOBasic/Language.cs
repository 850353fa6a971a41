// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System.Globalization;
using System.IO;

namespace IOBasic
{
    public static class Language
    {
        private const string DefaultLanguage = "en-US";

        public static string GetDisplayLanguage()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        public static string GetLanguageLog()
        {
            return "Display language: " + GetDisplayLanguage() + "\tCulture: " + CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// The folder Language\&lt;display language&gt; of the given folder, or Language\en-US when
        /// the display language has none.
        /// </summary>
        public static string GetLanguageFolder(string appDir)
        {
            string folder = Path.Combine(appDir, "Language", GetDisplayLanguage());
            if (GetDisplayLanguage() == "" || !Directory.Exists(folder))
            {
                folder = Path.Combine(appDir, "Language", DefaultLanguage);
            }
            return folder;
        }
    }
}
