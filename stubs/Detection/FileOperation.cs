// Stands in for the maker's detector (Detection.dll), which is not in this repository: its logs,
// kept in IOBasic's log folder.
using System;
using IOBasic;

namespace DetectBase
{
    public static class FileOperation
    {
        public static void AppendToPCLog(string text)
        {
            FileIO.AppendToLog("PC.log", text);
        }

        public static void AppendToErrorLog(Exception e, string source)
        {
            FileIO.AppendToErrorLog(e, source);
        }
    }
}
