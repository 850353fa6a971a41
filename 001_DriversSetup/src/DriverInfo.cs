/*
 * Plain data types for a driver entry: whether it is required or optional, its install state,
 * where its installer sits and with what arguments it runs, the hardware ID it targets, and device
 * and driver dictionaries.
 */
using System.Collections.Generic;

namespace DriversSetup
{
    class BasicData
    {
        public enum DriverNecessity
        {
            Required,
            Optional,
        }

        /// <summary>
        /// NoDevice: the driver's hardware is not in this machine, so it is not installed.
        /// </summary>
        public enum InstallStatus
        {
            Ready,
            NoDevice,
            Installing,
            Installed,
            Failed,
        }
    }

    class DriverInfo
    {
        public string Name { get; set; }
        public BasicData.DriverNecessity Level { get; set; }
        public string Directory { get; set; }
        public string Path { get; set; }
        public string Arg { get; set; }
        public string Rem { get; set; }
        public string HardID { get; set; }
        public int ShownIndex { get; set; }
        public BasicData.InstallStatus Status { get; set; }

        public bool IsLast { get; set; }
        public int Count { get; set; }

        public Dictionary<string, string> Device { get; set; }
        public Dictionary<string, string>[] OriginalDrivers { get; set; }

        /// <summary>
        /// The constructor sets nothing. So Device and OriginalDrivers start null, and Status
        /// starts at Ready, the enum member with value 0.
        /// </summary>
        public DriverInfo()
        { }
    }
}
