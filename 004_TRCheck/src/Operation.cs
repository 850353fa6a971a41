using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SNModelAnalyzer.MBasic;

namespace TRCheck
{
    /// <summary>
    /// Runs the pre-flight checks and the configured update steps. Reads Setting.ini from the
    /// folder for the display language, then keeps the step index in the registry so that each
    /// restart resumes at the right step.
    /// </summary>
    class Operation
    {
        private static string settingPath;

        private Dictionary<string, string> targetModels;
        private string latestBIOS;
        private string earliestBIOS;
        private string lockedBIOS;
        private string targetCPU;
        private string targetCPUG;
        private string targetGPU;
        private string targetGPUG;

        private int listCount;
        /// <summary>
        /// One dictionary for each [ListN] section, held 0-based: section List1 is
        /// OperationList[0].
        /// </summary>
        private Dictionary<string, string>[] OperationList;
        /// <summary>
        /// This is the 0-based index of the step to run. It can be -1 when nothing has been
        /// recorded yet, and it equals listCount once every step is done.
        /// </summary>
        private int curList;

        private int WMICount;
        /// <summary>
        /// One dictionary for each [WMIInfoN] section. detect.CheckHardID uses them to match
        /// hardware IDs.
        /// </summary>
        private Dictionary<string, string>[] WMIList;

        private DetectBase.Detection detect;

        /// <summary>
        /// These hold the raw INI text. Only the exact upper-case "TRUE" turns the matching option
        /// on.
        /// </summary>
        private string modelOnlyString = "FALSE";
        private string logSaveString = "FALSE";

        /// <summary>
        /// The order matters here. InitRes sets settingPath, which ReadIniFile needs.
        /// InitSystemInfo has to create detect before any property that reads it is used.
        /// </summary>
        public Operation()
        {
            InitRes();
            InitSystemInfo();
            ReadIniFile();
        }//Operation

        public string PcCpuString
        {
            get { return UIResources.GetLocalString("CPUText") + detect.PcCpuName; }
        }

        public string SnCpuInfo
        {
            get { return detect.CpuNumber; }
        }

        public string SnCpuGen
        {
            get { return detect.CpuGen + UIResources.GetLocalString("CPUGen"); }
        }

        public string SnGpuInfo
        {
            get { return detect.GpuDescrip; }
        }

        public string SnModelInfo
        {
            get { return detect.ModelDescription; }
        }

        public string PcGpuString
        {
            get
            {
                string tmpgpu;
                tmpgpu = detect.PcGpuName;
                if (string.IsNullOrEmpty(tmpgpu) == true)
                {
                    tmpgpu = UIResources.GetLocalString("GPUUnknown");
                }
                return UIResources.GetLocalString("GPUText") + tmpgpu;
            }
        }

        public string BIOSString
        {
            get { return UIResources.GetLocalString("BIOSText") + detect.PcBiosVer; }
        }

        public string PCMemorySize
        {
            get { return detect.PcMemorySize; }
        }

        public string PCCpuGen
        {
            get { return detect.PcCpuGen + UIResources.GetLocalString("CPUGen"); }
        }

        public string OSVersionString
        {
            get {
                string os;
                os = detect.PcOsCompleteVersion + ", " + detect.PcOsBits + UIResources.GetLocalString("BitsText");
                return UIResources.GetLocalString("OSText") + os; }
        }

        public string OSMsg
        {
            get
            {
                string os;
                os = detect.PcOsCaption + ", " + detect.PcOsBits + UIResources.GetLocalString("BitsText");
                // The Replace call matches the whole phrase "Insider Preview", so a caption that
                // contains "Preview" in some other form is left as it is.
                if (os.IndexOf("Preview") > -1)
                {
                    os = os.Replace("Insider Preview", UIResources.GetLocalString("PreviewText"));
                }
                return os;
            }
        }

        public string CurrentOSMsg
        {
            get { return UIResources.GetLocalString("CurrentOSIs") +OSMsg; }
        }

        public string GoOnButtonText
        {
            get { return UIResources.GetLocalString("GoOnButton"); }
        }

        public string FinishButtonText
        {
            get { return UIResources.GetLocalString("FinishUpdate"); }
        }

        /// <summary>
        /// This returns null when the current step has no link or an empty one. It does not check
        /// that curList is in range, so HasSOP should be called first.
        /// </summary>
        public string SOPLink
        {
            get
            {
                if (OperationList[curList].ContainsKey("SOPLink"))
                {
                    string ContentStr = OperationList[curList]["SOPLink"];
                    if (string.IsNullOrEmpty(ContentStr) == true)
                    {
                        return null;
                    }
                    else
                    {
                        return ContentStr;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        [Flags]
        internal enum MoveFileFlags
        {
            None = 0,
            ReplaceExisting = 1,
            CopyAllowed = 2,
            DelayUntilReboot = 4,
            WriteThrough = 8,
            CreateHardlink = 16,
            FailIfNotTrackable = 32
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);

        /// <summary>
        /// The SN keeps its default of an empty string when no argument is given.
        /// </summary>
        public void Clear(string sn = "")
        {
            detect.SetSN(sn);
        }

        /// <summary>
        /// A missing Detection.dll exits with code 3101, and a failure to create the detector exits
        /// with 3102. Both paths clear the UAC marker file before exiting, and only the 3101 path
        /// also clears the registry keys.
        /// </summary>
        private void InitSystemInfo()
        {
            string dllPath;
            if (IOBasic.FileIO.Exists("Detection.dll", out dllPath, Application.StartupPath))
            {
                try
                {
                    detect = new DetectBase.Detection();
                }
                catch (Exception e)
                {
                    // The "Dll Missing" message text from the detector is read as meaning
                    // Models.db is missing.
                    if (e.Message.IndexOf("Dll Missing") >-1)
                    {
                        CustomMsgBox.Show("Models.db " + UIResources.GetLocalString("DllMissing"));
                    }
                    else
                    {
                        CustomMsgBox.Show(e.Message);

                        DetectBase.FileOperation.AppendToErrorLog(e, "TRCheck");
                    }
                    IOBasic.RegEditerBase.ClearUACFile(IOBasic.IOBasicData.AppDir);
                    Environment.Exit(3102);
                }
            }
            else
            {
                CustomMsgBox.Show("Detection.dll " + UIResources.GetLocalString("DllMissing"));
                RegEditer.ClearReg();
                RegEditer.ClearUACFile();
                Environment.Exit(3101);
            }
        }

        /// <summary>
        /// Setting.ini comes from the language folder, so each display language can carry its own
        /// settings.
        /// </summary>
        private void InitRes()
        {
            IOBasic.FileIO.AppendToLog("Lan.log", IOBasic.Language.GetDisplayLanguage());
            settingPath = IOBasic.Language.GetLanguageFolder(Application.StartupPath);
            settingPath = IOBasic.FileIO.Combine(settingPath, "Setting.ini");
        }

        public void ReadIniFile()
        {
            // After a fresh boot the stored index points at the step that was just run before the
            // restart, so the next step is index + 1. With no stored index, -1 + 1 gives 0. If the
            // program is started again without a reboot, the same step is retried.
            if (IOBasic.SysBasic.IsFirstRunning(RegEditer.LastStartingTime()))
            {
                curList = RegEditer.ReadListIndex() + 1;
            }
            else
            {
                curList = RegEditer.ReadListIndex();
            }

            modelOnlyString = IOBasic.GetSettings.ReadIniKey("HardInfo", "ModelOnly", "FALSE", settingPath);
            logSaveString = IOBasic.GetSettings.ReadIniKey("HardInfo", "Log", "FALSE", settingPath);

            // A missing [Series] section still gives a collection to Sort; this code does not
            // check for that case.
            targetModels = IOBasic.GetSettings.Sort(IOBasic.GetSettings.ReadIniAllKeys("Series", settingPath), false);

            latestBIOS = IOBasic.GetSettings.ReadIniKey("HardInfo", "BIOSLst", null, settingPath);
            earliestBIOS = IOBasic.GetSettings.ReadIniKey("HardInfo", "BIOS", null, settingPath);
            lockedBIOS = IOBasic.GetSettings.ReadIniKey("HardInfo", "BIOSLck", null, settingPath);

            targetCPU = IOBasic.GetSettings.ReadIniKey("HardInfo", "CPU", null, settingPath);
            targetCPUG = IOBasic.GetSettings.ReadIniKey("HardInfo", "CPUG", null, settingPath);
            targetGPU = IOBasic.GetSettings.ReadIniKey("HardInfo", "GPU", null, settingPath);
            targetGPUG = IOBasic.GetSettings.ReadIniKey("HardInfo", "GPUG", null, settingPath);

            // If "List" is missing or cannot be parsed, listCount stays 0 and OperationList stays
            // null. FileRunning then goes straight to the finish path.
            if (int.TryParse(IOBasic.GetSettings.ReadIniKey("HardInfo", "List", null, settingPath), out listCount))
            {
                OperationList = new Dictionary<string, string>[listCount];
                // Sections are numbered from 1. For example, List=3 reads [List1], [List2] and
                // [List3] into indices 0 to 2.
                for (int i = 1; i <= listCount; i++)
                {
                    OperationList[i - 1] = IOBasic.GetSettings.Sort(IOBasic.GetSettings.ReadIniAllKeys("List" + i.ToString(), settingPath), false);
                }
            }

            if (int.TryParse(IOBasic.GetSettings.ReadIniKey("HardInfo", "WMI", null, settingPath), out WMICount))
            {
                WMIList = new Dictionary<string, string>[WMICount];
                for (int i = 1; i <= WMICount; i++)
                {
                    WMIList[i - 1] = IOBasic.GetSettings.Sort(IOBasic.GetSettings.ReadIniAllKeys("WMIInfo" + i.ToString(), settingPath), false);
                }
            }
        }//Read Ini File

        /// <summary>
        /// A negative index also counts as the first list, because nothing has been recorded yet.
        /// </summary>
        public bool isFirstList()
        {
            if (curList > 0)
            {
                return false;
            }//if
            else
            {
                return true;
            }
        }//Is First List

        public bool IsModelOnly()
        {
            switch (modelOnlyString)
            {
                case "TRUE":
                    return true;

                case "FALSE":
                default:
                    return false;
            }
        }

        public bool IsLogSave()
        {
            switch (logSaveString)
            {
                case "TRUE":
                    return true;

                case "FALSE":
                default:
                    return false;
            }
        }

        public bool HasSOP()
        {
            // The range check comes first, so an index of -1 or listCount never reaches the array.
            if (curList >= 0 && curList < listCount && OperationList[curList].ContainsKey("SOPLink") && string.IsNullOrEmpty(OperationList[curList]["SOPLink"]) == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string GetModelString(bool showMsg = true)
        {
            string pcbrand = "";
            // The non-short-circuit & evaluates CheckBrand even when showMsg is false. An unknown
            // brand only returns early when the message is shown.
            if (detect.CheckBrand() == false & showMsg == true)
            {
                CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("BrandWarningMsg")), UIResources.GetLocalString("BrandWarningTitle"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Warning);
                    return UIResources.GetLocalString("ModelText") + UIResources.GetLocalString("BrandUnknown") + "(" + detect.PcUnknownBrand + ")";
            }
            if (showMsg == true)
            {
                pcbrand = UIResources.GetLocalString("PCBrand") + " ";
            }

            string modelName = detect.CompleteModelName;
            if (string.IsNullOrEmpty(modelName) == true)
            {
                modelName = UIResources.GetLocalString("ModelUnknown");
            }
            return UIResources.GetLocalString("ModelText") + pcbrand + modelName;
        }//Get Model

        public string GetDate(string format = null)
        {
            return detect.GetDate(format);
        }

        public MachineType GetMachType()
        {
            return detect.GetMachType();
        }

        public bool ShowCheckOS()
        {
            // Every blocking OS result opens the log folder, which also schedules the app files
            // for deletion, and returns false. MiniPreview lets the user go on, with Cancel as the
            // default button.
            DetectBase.DetectBasic.OSType OSCheckResult = detect.CheckOS();
            switch (OSCheckResult)
            {
                case DetectBase.DetectBasic.OSType.Unknown:
                    CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("Not64bitsOSMsg")), UIResources.GetLocalString("WrongOS"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    OpenLog();
                    return false;

                case DetectBase.DetectBasic.OSType.LowBuild:
                    CustomMsgBox.Show(CurrentOSMsg + IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("NotCompatibleMsg10")), UIResources.GetLocalString("WrongOS"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    OpenLog();
                    return false;

                case DetectBase.DetectBasic.OSType.LowMini:
                    CustomMsgBox.Show(CurrentOSMsg + IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("NotCompatibleMsg11")), UIResources.GetLocalString("WrongOS"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    OpenLog();
                    return false;

                case DetectBase.DetectBasic.OSType.W10:
                    CustomMsgBox.Show(CurrentOSMsg + IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongOSMsg")), UIResources.GetLocalString("WrongOS"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    OpenLog();
                    return false;

                case DetectBase.DetectBasic.OSType.MiniPreview:
                    if (CustomMsgBox.Show(CurrentOSMsg + IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("IsPreviewMsg")),
                        UIResources.GetLocalString("RiskOS"), CustomMsgBox.MButtons.OKCancel, CustomMsgBox.MIcon.Warning, CustomMsgBox.MDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        OpenLog();
                        return false;
                    }

                    return true;

                case DetectBase.DetectBasic.OSType.Compatible:
                case DetectBase.DetectBasic.OSType.Preview:
                default:
                    return true;
            }
        }//Check OS

        public bool CheckModelBIOS()
        {
            if (IsModelOnly() == false)
            {
                // Cancel on the UpToDate prompt means go on (return true). OK stops the run.
                switch (detect.CheckModelBIOS(latestBIOS,lockedBIOS,earliestBIOS))
                {
                    case DetectBase.DetectBasic.BIOSStatus.UpToDate:
                        if (CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("LaterBIOSMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OKCancel, CustomMsgBox.MIcon.Stop) == DialogResult.Cancel)
                        {
                            return true;
                        }
                        else
                        {
                            OpenLog();
                            return false;
                        }

                    case DetectBase.DetectBasic.BIOSStatus.Obsoleted:
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("EarlierBIOSMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                        break;

                    case DetectBase.DetectBasic.BIOSStatus.Good:
                        return true;

                    case DetectBase.DetectBasic.BIOSStatus.Fixed:
                    default:
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongBIOSMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                        break;
                }

                OpenLog();
                return false;
            }

            return true;
        }//Check BIOS

        public bool CheckModelName()
        {
            bool checkResult = true;

            if (IsModelOnly() == false)
            {
                // The result comes back through global DetectBasic flags rather than a return
                // value, so the flags must be read right after this call.
                detect.CheckModelName(targetModels);
                if (DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.ModelNotSupport) == true)
                {
                    checkResult = false;

                    // Only this flag lets the user override with OK, and Cancel is the default.
                    // Every other unsupported model is stopped.
                    if (DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.RejectWithoutModelCheck) == true)
                    {
                        if (CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongModelMsg")),
                            UIResources.GetLocalString("WarningTitle"), CustomMsgBox.MButtons.OKCancel, CustomMsgBox.MIcon.Warning, CustomMsgBox.MDefaultButton.Button2) == DialogResult.OK)
                        {
                            checkResult = true;
                        }
                        else
                        {
                            OpenLog();
                        }
                    }
                    else
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongModelBaseMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                        OpenLog();
                    }
                }
            }

            return checkResult;
        }

        public bool CheckModelBase()
        {
            if (IsModelOnly() == false)
            {
                bool chkModel = detect.CheckModelBase(targetCPU,targetCPUG,targetGPU,targetGPUG);
                if (chkModel == false)
                {
                    // CPU faults are reported ahead of GPU faults, and only one message is shown.
                    if (DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.CPUWrong) == true | DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.CPUGenWrong) == true)
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongCPUMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    }
                    else if (DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.GPUWrong) == true | DetectBase.DetectBasic.Flag.IsSet(DetectBase.DetectBasic.Flag.Status.GPUGenWrong) == true)
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongGPUMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    }
                    else
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("WrongModelBaseMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    }

                    OpenLog();
                }
                return chkModel;
            }

            return true;
        }//Check Hard

        public void Warning()
        {
            if (IsModelOnly() == false)
            {
                CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("ExecuteWarningMsg1")), UIResources.GetLocalString("ExecuteWarningTitle"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Info);
                CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("ExecuteWarningMsg2")), UIResources.GetLocalString("ExecuteWarningTitle"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Info);
            }
        }//Warning

        /// <summary>
        /// The hardware IDs are checked before mains power. The loop keeps asking until AC power is
        /// present or the user cancels.
        /// </summary>
        public bool CheckHard()
        {
            if (IsModelOnly() == false)
            {
                if (detect.CheckHardID(WMIList))
                {
                    while (CheckPower() == false)
                    {
                        if (CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("NoPowerCordMsg")), UIResources.GetLocalString("PowerWarning"), CustomMsgBox.MButtons.OKCancel, CustomMsgBox.MIcon.Warning) == DialogResult.Cancel)
                        {
                            // When a debugger is attached, the app shows a message instead of
                            // exiting, so the session stays alive. The method returns false either
                            // way.
                            if (Debugger.IsAttached == false)
                            {
                                Application.Exit();
                            }
                            else
                            {
                                CustomMsgBox.Show("Debugger Exit");
                            }
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("NoTargetHardwareMsg")), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                    OpenLog();
                    return false;
                }     
            }

            return true;
        }//Check Hard

        public static bool CheckPower()
        {
            if (SystemInformation.PowerStatus.PowerLineStatus != PowerLineStatus.Online)
            {
                return false;
            }

            return true;
        }//Check Power

        /// <summary>
        /// Returns false while steps remain. A step that starts a program never returns, because a
        /// restart is scheduled. Returns true only after the final cleanup.
        /// </summary>
        public bool FileRunning()
        {
            if (curList < listCount)
            {
                if (curList<0)
                {
                    curList = 0;
                }//if
                // The index is saved before the step runs. After the reboot, ReadIniFile sees a
                // fresh boot and moves on to the next step.
                RegEditer.WriteListIndex(curList);

                bool showNext = true;
                if (OperationList[curList].ContainsKey("RegCheckRoot") == true)
                {
                    bool allowSkip = true;
                    // This indexer throws if "RegCheckRoot" is present without "RegCheckForce".
                    // The same goes for the SubKey, Key, Value and Warning keys used below.
                    if (string.IsNullOrEmpty(OperationList[curList]["RegCheckForce"]) == false)
                    {
                        // With RegCheckForce=TRUE the installed version must match exactly.
                        // Otherwise a later version also passes.
                        if (OperationList[curList]["RegCheckForce"].ToUpper() == "TRUE")
                        {
                            allowSkip = false;
                        }
                    }

                    if (RegEditer.CheckVersion(OperationList[curList]["RegCheckRoot"], OperationList[curList]["RegCheckSubKey"], OperationList[curList]["RegCheckKey"], OperationList[curList]["RegCheckValue"], allowSkip) == false)
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(OperationList[curList]["RegCheckWarning"]), UIResources.GetLocalString("StopOperating"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Stop);
                        showNext = false;
                    }
                }

                if (showNext == true && OperationList[curList].ContainsKey("Warning") == true)
                {
                    CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(OperationList[curList]["Warning"]), UIResources.GetLocalString("AttentionTitle"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Warning);
                }

                if (showNext == true && OperationList[curList].ContainsKey("Path") == true)
                {
                    string openPath = Application.StartupPath + @"\" + OperationList[curList]["Path"];
                    // Exists replaces openPath with the path it resolved, and that path is used
                    // from here on.
                    if (IOBasic.FileIO.Exists(openPath,out openPath))
                    {
                        if (OperationList[curList].ContainsKey("ExecuteWarning"))
                        {
                            CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(OperationList[curList]["ExecuteWarning"]), UIResources.GetLocalString("AttentionTitle"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Warning);
                            // Only the first step asks for confirmation. Cancel undoes autostart
                            // and UAC, clears the registry and the files, then exits with code
                            // 2001.
                            if (curList == 0 && CustomMsgBox.Show(UIResources.GetLocalString("StartExe"), UIResources.GetLocalString("AttentionTitle"), CustomMsgBox.MButtons.OKCancel, CustomMsgBox.MIcon.Warning) == DialogResult.Cancel)
                            {
                                RegEditer.AutoStart(false);
                                RegEditer.RestoreUAC();
                                RegEditer.ClearReg();
                                OpenLog();
                                RegEditer.ClearUACFile();
                                Environment.Exit(2001);
                            }//
                        }//

                        // UAC is disabled and autostart is turned on before the step runs, so the
                        // program comes back by itself after the reboot with no prompt.
                        IOBasic.RegEditerBase.DisabledUAC();
                        RegEditer.AutoStart(true);

                        if (OperationList[curList].ContainsKey("FastStartup") == true)
                        {
                            IOBasic.SysBasic.FastStartup(OperationList[curList]["FastStartup"]);
                        }

                        string ArgString = null;
                        if (OperationList[curList].ContainsKey("Arg"))
                        {
                            ArgString = OperationList[curList]["Arg"];
                        }

                        var fileinfo = new FileInfo(openPath);
                        // A .bat file is started through PowerShell with a relative path. This
                        // only works because the working directory is set to the batch file's
                        // folder.
                        if (fileinfo.Extension.ToLower() == ".bat")
                        {
                            openPath = "PowerShell.exe";
                            ArgString = ".\\" + fileinfo.Name;
                        }

                        Process poc = new Process();
                        poc.StartInfo.FileName = openPath;
                        poc.StartInfo.WorkingDirectory = fileinfo.DirectoryName;
                        if (string.IsNullOrEmpty(ArgString) == false)
                        {
                            poc.StartInfo.Arguments = ArgString;
                        }
                        // The "runas" verb needs UseShellExecute, which is the default on .NET
                        // Framework.
                        poc.StartInfo.Verb = "runas";
                        poc.Start();
                        // The app blocks until the step's process exits, so the reboot is only
                        // scheduled after the update finishes.
                        poc.WaitForExit();

                        // When Shutdown=TRUE, a power-off in 10 s is requested. The restart
                        // request below is still sent, and Windows settles which of the two takes
                        // effect.
                        if (OperationList[curList].ContainsKey("Shutdown") && OperationList[curList]["Shutdown"].Trim().ToUpper() == "TRUE"
                            && Debugger.IsAttached == false)
                        {
                            poc = new Process();
                            poc.StartInfo.FileName = "shutdown.exe";
                            poc.StartInfo.Arguments = "-s -t 10";
                            poc.Start();
                        }

                        poc = new Process();
                        poc.StartInfo.FileName = "shutdown.exe";
                        poc.StartInfo.Arguments = "-r -t 10";
                        poc.Start();
                    }
                    else
                    {
                        CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("NoExecuteTargetMsg")), UIResources.GetLocalString("FileNotFound"), CustomMsgBox.MButtons.OK, CustomMsgBox.MIcon.Warning);
                    }//else
                }//if

                return false;
            }//if
            else
            {
                // All steps are done. UAC, autostart, the registry keys and Fast Startup are put
                // back. Fast Startup is forced on whatever it was before.
                RegEditer.RestoreUAC();
                RegEditer.AutoStart(false);
                RegEditer.ClearReg();
                IOBasic.SysBasic.FastStartup("TRUE");
                CustomMsgBox.Show(IOBasic.GetSettings.ReplaceLineBreaks(UIResources.GetLocalString("FinishMsg")), UIResources.GetLocalString("FinishUpdate"), CustomMsgBox.MButtons.OK,CustomMsgBox.MIcon.Warning);
                return true;
            }//else
        }

        /// <summary>
        /// Opening the log also marks the entire app folder for deletion at the next reboot.
        /// </summary>
        public static void OpenLog()
        {
            IOBasic.FileIO.OpenLogFolder();
            FileClean();
        }//Open log

        /// <summary>
        /// Depth-first: the contents of each subfolder are queued before the subfolder, and the
        /// subfolder before its parent. Windows removes a folder at boot only once it is empty. A
        /// null target with DelayUntilReboot means delete rather than move. Failures for each item
        /// are ignored. Queuing needs administrator rights, and the return values are not checked.
        /// </summary>
        public static void FileClean(string path = null)
        {
            if (string.IsNullOrEmpty(path) == true)
            {
                path = Application.StartupPath;
            }

            var directory = new DirectoryInfo(path);
            foreach (DirectoryInfo subdirectory in directory.GetDirectories())
            {
                try
                {
                    FileClean(subdirectory.FullName);

                    MoveFileEx(subdirectory.FullName, null, MoveFileFlags.DelayUntilReboot);
                }
                catch { }
            }
            foreach (FileInfo file in directory.GetFiles())
            {
                try
                {
                    MoveFileEx(file.FullName, null, MoveFileFlags.DelayUntilReboot);
                }
                catch { }
            }

            MoveFileEx(path, null, MoveFileFlags.DelayUntilReboot);
        }

        public static void SystemRestart()
        {
            Process poc = new Process();
            poc.StartInfo.FileName = "shutdown.exe";
            poc.StartInfo.Arguments = "-r -t 5";
            poc.Start();
        }//Restart
    }
}
