/*
 * Wraps a Detection instance so the setup can run hardware and OS checks and build localized
 * display lines. The constructor runs three steps in order. It logs the language and creates the
 * resource manager, then confirms Detection.dll and builds the detector, then reads the SKIP
 * section of settings.ini. The display properties join a localized label with a value read from
 * the detector. Labels come either from the embedded resources (GetString) or from
 * UI.LocalResources (GetLocalString). The check methods pass their targets to the detector and
 * write target and current values to the PC log. Every member that reads detect needs the detector
 * to have been built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using DetectBase;
using IOBasic;

namespace DriversSetup
{
    class Operation
    {
        /// <summary>
        /// Assigned only in InitSystemInfo. It stays null when Detection.dll is absent or the
        /// Detection constructor throws.
        /// </summary>
        private Detection detect;

        /// <summary>
        /// Resource set named after Operation's full type name in this assembly; GetString reads
        /// from it.
        /// </summary>
        private ResourceManager rm;

        /// <summary>
        /// Keys and values from the SKIP section. Stays null when settings.ini is absent, and the
        /// IsSkip methods then return false.
        /// </summary>
        private Dictionary<string, string> skips;

        private UI.LocalResources localRes = new UI.LocalResources();

        public Operation()
        {
            InitRes();
            InitSystemInfo();
            InitSkip();
        }

        private void InitRes()
        {
            FileIO.AppendToLog("Lan.log", Language.GetLanguageLog());

            rm = new ResourceManager(typeof(Operation).ToString(), Assembly.GetAssembly(typeof(Operation)));
        }

        private void InitSystemInfo()
        {
            string m;
            // Application.Exit returns to its caller. The return below only leaves this method, so
            // the constructor still goes on to InitSkip.
            if (!FileIO.Exists("Detection.dll", out m, Application.StartupPath))
            {
                MessageBox.Show("Detection.dll " + GetLocalString("DllMissing"));
                Application.Exit();
                return;
            }

            // Always null here, so the Detection constructor receives a null array.
            string[] info = null;

            try
            {
                // If construction throws, the error is shown and the app is told to exit, as
                // without Detection.dll.
                detect = new Detection(info);
            }
            catch (System.Threading.ThreadAbortException e)
            {
                Console.WriteLine(e.Message);
            }
            catch (System.Exception exp)
            {
                MessageBox.Show(exp.Message);
                DetectBase.FileOperation.AppendToErrorLog(exp, "DriverSetup");
                Application.Exit();
            }
        }

        private void InitSkip()
        {
            string m;
            if (FileIO.Exists("settings.ini", out m, System.Windows.Forms.Application.StartupPath))
            {
                // Only the "Model" and "OS" keys of the stored result are read later, by
                // IsSkipModel and IsSkipOS.
                skips = GetSettings.Sort(GetSettings.ReadIniAllKeys("SKIP", System.Windows.Forms.Application.StartupPath + "\\settings.ini"));
            }
        }

        public void InitDriversInfo(out DriversController drInfo)
        {
            // The controller is built from the detector's ODM, model name and main OS version.
            drInfo = new DriversController(detect.ODM, detect.ModelName, detect.PcOsMainVer);
        }

        internal static System.Drawing.Icon Icon
        {
            get
            {
                return Properties.Resources._2019;
            }
        }

        internal string ModelString
        {
            get
            {
                // On an unrecognised brand, the raw brand is shown in parentheses. Otherwise the
                // standard model name is shown, or the localized ModelUnknown text when that name
                // is empty.
                if (!detect.CheckBrand())
                {
                    return GetLocalString("ModelText") + GetString("BrandUnknown") + "(" + detect.PcUnknownBrand + ")";
                }
                else
                {
                    string modelName = detect.StdModelName;
                    if (string.IsNullOrEmpty(modelName))
                    {
                        modelName = GetLocalString("ModelUnknown");
                    }

                    return GetLocalString("ModelText") + GetString("TRBrand") + " " + modelName;
                }
            }
        }

        internal string PcCpuString
        {
            get
            {
                return GetLocalString("CPUText") + detect.PcCpuName;
            }
        }

        internal string PcGpuString
        {
            get
            {
                string gpu = detect.PcGpuName;
                if (string.IsNullOrEmpty(gpu))
                {
                    // This fallback is read through GetString from the embedded resources, while
                    // ModelString's fallback uses GetLocalString.
                    gpu = GetString("ModelUnknown");
                }
                return GetLocalString("GPUText") + gpu;
            }
        }

        internal string PCCpuGen
        {
            get
            {
                // Unlike the other properties, the value comes first and the label second.
                return detect.PcCpuGen + GetLocalString("CPUGen");
            }
        }

        internal string BIOSString
        {
            get
            {
                return GetLocalString("BIOSText") + detect.PcBiosVer;
            }
        }

        internal string OSCaption
        {
            get
            {
                return GetLocalString("OSText") + detect.PcOsCaption + ", " + detect.PcOsBits + GetLocalString("BitsText");
            }
        }

        internal string OSVersionString
        {
            get
            {
                string osVer = detect.PcOsCompleteVersion + ", " + detect.PcOsBits + GetLocalString("BitsText");
                return GetLocalString("OSText") + osVer;
            }
        }

        internal string OSMsg
        {
            get
            {
                string osMsg = detect.PcOsCaption + ", " + detect.PcOsBits+ GetLocalString("BitsText");

                // Only the exact phrase "Insider Preview" is replaced. For example, "Windows 10
                // Pro Insider Preview, 64" followed by the bits label becomes "Windows 10 Pro"
                // plus the PreviewText label. A caption that holds "Insider" without "Preview"
                // passes through unchanged.
                if (osMsg.IndexOf("Insider") > -1)
                {
                    osMsg = osMsg.Replace("Insider Preview", GetLocalString("PreviewText"));
                }

                return osMsg;
            }
        }

        internal string CurrentOSMsg
        {
            get
            {
                return GetLocalString("CurrentOSIs") + OSMsg;
            }
        }

        public bool CheckBrand()
        {
            return detect.CheckBrand();
        }

        public DetectBasic.OSType CheckOS(string tgtOS)
        {
            // The current OS is the full version and the bit count joined by a space. It is logged
            // next to the target before the detector compares the two.
            string currOS = detect.PcOsCompleteVersion + " " + detect.PcOsBits;

            FileOperation.AppendToPCLog("Target:\t" + tgtOS + "\t\tCurrent:\t" + currOS);

            return detect.CheckOS(currOS, tgtOS);
        }

        public bool CheckModelBIOS(string targetBIOSBasic, string targetBIOSLimited)
        {
            // Passes null as the first argument and the limited BIOS target before the basic one.
            // Any result of zero or more counts as a match.
            if (detect.CheckModelBIOS(null, targetBIOSLimited, targetBIOSBasic) >= 0)
            {
                return true;
            }

            return false;
        }

        public void CheckModelName(Dictionary<string, string> targetModels)
        {
            detect.CheckModelName(targetModels);
        }

        public bool CheckModelBase(string ODM, string[] targetCPU, string[] targetCPUG, string[] targetGPU, string[] targetGPUG)
        {
            string currODM = detect.ODM;

            // Each non-null target list overwrites chkRlt, and a loop stops at its first match. So
            // the result reflects only the last non-null list that was checked. For example, a CPU
            // list that matches followed by a GPU list with no match returns false. An empty or
            // null list leaves the previous value in place.
            bool chkRlt = true;
            // The target ODM is trimmed before comparison, but the current ODM is not. An empty
            // current ODM is accepted as a match.
            if (ODM.Trim() == currODM || string.IsNullOrEmpty(currODM))  //ODM OK
            {
                // Flags are reset before the CPU and GPU checks, so the SpecErr test below sees
                // only flags raised from here on.
                DetectBasic.Flag.InitFlag();

                if (targetCPU != null)
                {
                    for (int i = 0; i < targetCPU.Length; i++)
                    {
                        chkRlt = detect.CheckModelCPU(targetCPU[i], null);
                        if (chkRlt)
                        {
                            break;
                        }
                    }
                }

                if (targetCPUG != null)
                {
                    for (int i = 0; i < targetCPUG.Length; i++)
                    {
                        chkRlt = detect.CheckModelCPU(null, targetCPUG[i]);
                        if (chkRlt)
                        {
                            break;
                        }
                    }
                }

                if (targetGPU != null)
                {
                    for (int i = 0; i < targetGPU.Length; i++)
                    {
                        chkRlt = detect.CheckModelGPU(targetGPU[i], null);
                        if (chkRlt)
                        {
                            break;
                        }
                    }
                }

                if (targetGPUG != null)
                {
                    for (int i = 0; i < targetGPUG.Length; i++)
                    {
                        chkRlt = detect.CheckModelGPU(null, targetGPUG[i]);
                        if (chkRlt)
                        {
                            break;
                        }
                    }
                }
            }

            if (DetectBase.DetectBasic.Flag.IsSet(DetectBasic.Flag.Status.SpecErr))
            {
                FileOperation.AppendToPCLog("FALSE\t\tODM");
            }

            FileOperation.AppendToPCLog("Target:\t" + ODM + "\t\tCurrent:\t" + currODM);

            return chkRlt;
        }

        internal int CheckHardID(string[,] HardwareID)
        {
            return detect.CheckHardID(HardwareID);
        }

        internal bool IsSkipModel()
        {
            // The value is compared after ToUpper, so "true" and "True" both skip the model check.
            // Values such as "1" or "yes" do not.
            if ((skips != null) && skips.ContainsKey("Model") && skips["Model"].ToUpper() == "TRUE")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        internal bool IsSkipOS()
        {
            // Same rule as IsSkipModel, applied to the "OS" key.
            if ((skips != null) && skips.ContainsKey("OS") && skips["OS"].ToUpper() == "TRUE")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads from the embedded resource set built in InitRes.
        /// </summary>
        internal string GetString(string name)
        {
            return rm.GetString(name);
        }

        /// <summary>
        /// Reads from UI.LocalResources, which is created with the field and is usable before
        /// InitRes runs.
        /// </summary>
        internal string GetLocalString(string name)
        {
            return localRes.GetString(name);
        }
    }
}
