// Stands in for the maker's detector (Detection.dll), which is not in this repository. The
// hardware and WMI it would read are not here: Machine.ini beside this library holds the machine's
// facts, and Models.db the serial-number table. Every check computes its answer from those files
// and the targets it is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IOBasic;
using SNModelAnalyzer.MBasic;

namespace DetectBase
{
    public class Detection
    {
        /// <summary>
        /// Windows builds the OS check knows.
        /// </summary>
        private const int MinWin10Build = 19041;
        private const int Win11Build = 22000;
        private const int MinWin11Build = 22621;
        private const int LatestReleaseBuild = 26100;
        private const string Brand = "DALRAVIA";

        private readonly Dictionary<string, string> machine;
        private readonly string[] hardIDs;
        private readonly Dictionary<string, string[]> models = new Dictionary<string, string[]>();
        private string[] sn;

        public Detection() : this(null)
        {
        }

        /// <summary>
        /// info: key=value lines that stand over Machine.ini's [Machine] entries.
        /// </summary>
        public Detection(string[] info)
        {
            string dir = Path.GetDirectoryName(typeof(Detection).Assembly.Location);
            string db = Path.Combine(dir, "Models.db");
            if (!File.Exists(db))
            {
                throw new FileNotFoundException("Dll Missing: Models.db", db);
            }
            foreach (string line in File.ReadAllLines(db))
            {
                string[] row = line.Split('|');
                if (row.Length == 8 && !line.StartsWith("#"))
                {
                    models[row[0].Trim().ToUpper()] = row.Select(x => x.Trim()).ToArray();
                }
            }

            string ini = Path.Combine(dir, "Machine.ini");
            machine = GetSettings.Sort(GetSettings.ReadIniAllKeys("Machine", ini).Concat(info ?? new string[0]).ToArray());
            hardIDs = GetSettings.Sort(GetSettings.ReadIniAllKeys("HardID", ini)).Values.ToArray();
        }

        private string Fact(string key)
        {
            string value;
            return machine.TryGetValue(key, out value) ? value : "";
        }

        #region Machine
        public string ODM { get { return Fact("ODM"); } }
        public string ModelName { get { return Fact("ModelName"); } }
        public string StdModelName { get { return Fact("StdModelName"); } }
        public string PcUnknownBrand { get { return Fact("Manufacturer"); } }
        public string PcCpuName { get { return Fact("CPU"); } }
        public string PcCpuGen { get { return Fact("CPUGen"); } }
        public string PcGpuName { get { return Fact("GPU"); } }
        public string PcBiosVer { get { return Fact("BIOS"); } }
        public string PcOsCaption { get { return Fact("OSCaption"); } }
        public string PcOsBits { get { return Fact("OSBits"); } }
        public string PcOsCompleteVersion { get { return Fact("OSVersion"); } }
        public string PcMemorySize { get { return Fact("Memory"); } }

        /// <summary>
        /// The serial number's model while one is set, else the machine's.
        /// </summary>
        public string CompleteModelName { get { return sn != null ? sn[1] : Fact("CompleteModelName"); } }

        /// <summary>
        /// "11" for Windows 11, "10" for Windows 10.
        /// </summary>
        public string PcOsMainVer { get { return Build(PcOsCompleteVersion) >= Win11Build ? "11" : "10"; } }
        #endregion

        #region Serial number
        public string ModelDescription { get { return sn == null ? null : sn[2]; } }
        public string CpuNumber { get { return sn == null ? null : sn[3]; } }
        public string CpuGen { get { return sn == null ? null : sn[4]; } }
        public string GpuDescrip { get { return sn == null ? null : sn[5]; } }

        /// <summary>
        /// "" clears the serial number; one that Models.db lacks throws.
        /// </summary>
        public void SetSN(string serial)
        {
            if (string.IsNullOrEmpty(serial))
            {
                sn = null;
                return;
            }
            if (!models.TryGetValue(serial.Trim().ToUpper(), out sn))
            {
                throw new ArgumentException("Unknown SN: " + serial);
            }
        }

        public string GetDate(string format)
        {
            return sn == null ? null : DateTime.ParseExact(sn[6], "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString(format, CultureInfo.InvariantCulture);
        }

        public MachineType GetMachType()
        {
            MachineType type;
            return sn != null && Enum.TryParse(sn[7], out type) ? type : MachineType.Unknown;
        }
        #endregion

        #region Checks
        public bool CheckBrand()
        {
            return string.Equals(PcUnknownBrand.Trim(), Brand, StringComparison.OrdinalIgnoreCase);
        }

        public DetectBasic.OSType CheckOS()
        {
            int build = Build(PcOsCompleteVersion);
            if (PcOsBits != "64")
            {
                return DetectBasic.OSType.Unknown;
            }
            if (build < Win11Build)
            {
                return build < MinWin10Build ? DetectBasic.OSType.LowBuild : DetectBasic.OSType.W10;
            }
            if (PcOsCaption.IndexOf("Insider Preview", StringComparison.OrdinalIgnoreCase) > -1)
            {
                return build > LatestReleaseBuild ? DetectBasic.OSType.MiniPreview : DetectBasic.OSType.Preview;
            }
            return build < MinWin11Build ? DetectBasic.OSType.LowMini : DetectBasic.OSType.Compatible;
        }

        /// <summary>
        /// Both are "&lt;version&gt; &lt;bits&gt;": the same bits and a version at or above the
        /// target's is Compatible.
        /// </summary>
        public DetectBasic.OSType CheckOS(string current, string target)
        {
            string[] cur = (current ?? "").Split(' ');
            string[] tgt = (target ?? "").Split(' ');
            if (cur.Length != 2 || tgt.Length != 2 || cur[1] != tgt[1])
            {
                return DetectBasic.OSType.Unknown;
            }
            return CompareVersion(cur[0], tgt[0]) >= 0 ? DetectBasic.OSType.Compatible : DetectBasic.OSType.LowBuild;
        }

        public DetectBasic.BIOSStatus CheckModelBIOS(string latest, string locked, string earliest)
        {
            if (!string.IsNullOrEmpty(locked) && CompareVersion(PcBiosVer, locked) != 0)
            {
                return DetectBasic.BIOSStatus.Fixed;
            }
            if (!string.IsNullOrEmpty(earliest) && CompareVersion(PcBiosVer, earliest) < 0)
            {
                return DetectBasic.BIOSStatus.Obsoleted;
            }
            if (!string.IsNullOrEmpty(latest) && CompareVersion(PcBiosVer, latest) >= 0)
            {
                return DetectBasic.BIOSStatus.UpToDate;
            }
            return DetectBasic.BIOSStatus.Good;
        }

        /// <summary>
        /// Sets ModelNotSupport when targets are given and the model is none of them, and
        /// RejectWithoutModelCheck too when the model cannot be read.
        /// </summary>
        public void CheckModelName(Dictionary<string, string> targets)
        {
            DetectBasic.Flag.Clear(DetectBasic.Flag.Status.ModelNotSupport | DetectBasic.Flag.Status.RejectWithoutModelCheck);
            if (targets == null || targets.Count == 0 || targets.Values.Any(x => string.Equals(x.Trim(), ModelName, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }
            DetectBasic.Flag.Set(DetectBasic.Flag.Status.ModelNotSupport);
            if (string.IsNullOrEmpty(ModelName))
            {
                DetectBasic.Flag.Set(DetectBasic.Flag.Status.RejectWithoutModelCheck);
            }
        }

        /// <summary>
        /// Each target is a comma-separated list, or empty for no check.
        /// </summary>
        public bool CheckModelBase(string cpu, string cpuGen, string gpu, string gpuGen)
        {
            DetectBasic.Flag.InitFlag();
            return CheckModelCPU(cpu, cpuGen) & CheckModelGPU(gpu, gpuGen);
        }

        public bool CheckModelCPU(string cpu, string cpuGen)
        {
            return Match(PcCpuName, cpu, true, DetectBasic.Flag.Status.CPUWrong) & Match(PcCpuGen, cpuGen, false, DetectBasic.Flag.Status.CPUGenWrong);
        }

        public bool CheckModelGPU(string gpu, string gpuGen)
        {
            return Match(PcGpuName, gpu, true, DetectBasic.Flag.Status.GPUWrong) & Match(Fact("GPUGen"), gpuGen, false, DetectBasic.Flag.Status.GPUGenWrong);
        }

        /// <summary>
        /// True when there are no sections or every section's HardID is present.
        /// </summary>
        public bool CheckHardID(Dictionary<string, string>[] sections)
        {
            return sections == null || sections.All(s => s != null && s.ContainsKey("HardID") && HasHardID(s["HardID"]));
        }

        /// <summary>
        /// The index of the first row whose ID (column 0) is present, else -1.
        /// </summary>
        public int CheckHardID(string[,] ids)
        {
            for (int i = 0; ids != null && i < ids.GetLength(0); i++)
            {
                if (HasHardID(ids[i, 0]))
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion

        private bool HasHardID(string id)
        {
            return !string.IsNullOrEmpty(id) && hardIDs.Any(x => x.StartsWith(id.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// An empty list passes; else one entry must match (a name contains it, a generation
        /// equals it). A miss sets SpecErr and the given flag.
        /// </summary>
        private static bool Match(string actual, string targets, bool contains, DetectBasic.Flag.Status flag)
        {
            if (string.IsNullOrEmpty(targets) || targets.Split(',').Any(t => contains
                ? actual.IndexOf(t.Trim(), StringComparison.OrdinalIgnoreCase) > -1
                : string.Equals(actual, t.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            DetectBasic.Flag.Set(DetectBasic.Flag.Status.SpecErr | flag);
            return false;
        }

        private static int Build(string version)
        {
            string[] parts = version.Split('.');
            int build;
            return parts.Length > 2 && int.TryParse(parts[2], out build) ? build : 0;
        }

        /// <summary>
        /// Compares part by part: numbers as numbers, anything else as text.
        /// </summary>
        private static int CompareVersion(string a, string b)
        {
            string[] x = a.Trim().Split('.');
            string[] y = b.Trim().Split('.');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                string p = i < x.Length ? x[i] : "0";
                string q = i < y.Length ? y[i] : "0";
                int m, n;
                int c = int.TryParse(p, out m) && int.TryParse(q, out n) ? m.CompareTo(n) : string.Compare(p, q, StringComparison.OrdinalIgnoreCase);
                if (c != 0)
                {
                    return c;
                }
            }
            return 0;
        }
    }
}
