// Stands in for the maker's IOBasic library, which is not in this repository: a small working
// replacement holding only the members that DriversSetup, SetStart and TRCheck call.
using System;
using System.Collections.Generic;
using System.IO;

namespace IOBasic
{
    /// <summary>
    /// Reads INI files: [Section] headers, key=value lines, ';' comments. Sections and keys match
    /// whatever their case, as Windows' profile functions do.
    /// </summary>
    public static class GetSettings
    {
        /// <summary>
        /// The section's key=value lines in file order; an empty array when the file or the
        /// section is missing.
        /// </summary>
        public static string[] ReadIniAllKeys(string section, string path)
        {
            var lines = new List<string>();
            string file;
            if (!FileIO.Exists(path, out file))
            {
                return lines.ToArray();
            }

            bool inSection = false;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.Length > 0 && !line.StartsWith(";") && line.IndexOf('=') > 0)
                {
                    lines.Add(line);
                }
            }
            return lines.ToArray();
        }

        public static string ReadIniKey(string section, string key, string defaultValue, string path)
        {
            string value;
            return Sort(ReadIniAllKeys(section, path)).TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Splits key=value lines into a dictionary; a later line wins over an earlier one with the
        /// same key. Keys ignore case unless ignoreCase is false.
        /// </summary>
        public static Dictionary<string, string> Sort(string[] pairs, bool ignoreCase = true)
        {
            var result = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            foreach (string pair in pairs)
            {
                int i = pair.IndexOf('=');
                result[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
            }
            return result;
        }

        /// <summary>
        /// Turns the two characters \n written in a setting or a resource into a line break.
        /// </summary>
        public static string ReplaceLineBreaks(string text)
        {
            return text == null ? null : text.Replace("\\n", Environment.NewLine);
        }
    }
}
