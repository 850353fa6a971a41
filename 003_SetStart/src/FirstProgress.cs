/*
 * Shows a looping progress bar while a background thread works out which folder and helper program
 * started this launcher, then starts that helper and exits. On show, the form takes a snapshot of
 * the running processes, sizes the bar to their count, and starts both the timer and the worker
 * thread. The worker writes its results into fileFlag and isFinished, and the timer reads them.
 * The bar wraps back to zero just before it is full until isFinished is set, so the launch waits
 * for the search. A third of the way through a pass, the timer also installs a newer .NET runtime
 * when the detected version is below 4.5.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using IOBasic;

namespace SetStart
{
    public partial class FirstProgress : Form
    {
        /// <summary>
        /// Picks the program started at the end: 1 starts the unpacker, 2 the driver setup, 3 the
        /// check tool. Any other value, including the -1 left by a failed CheckFile, falls to the
        /// default case, which picks the most recently accessed of the three.
        /// </summary>
        int fileFlag = 0;
        Thread executingThread;
        FileInfo fi;
        /// <summary>
        /// Snapshot taken in FirstProgress_Shown before the worker starts, so GetProcDir can scan
        /// it.
        /// </summary>
        Process[] processes;
        /// <summary>
        /// Set by the worker thread when the search ends, whether or not it found anything; until
        /// then the timer keeps wrapping the bar.
        /// </summary>
        bool isFinished = false;
        string[] runArgs;
        public FirstProgress(params string[] args)
        {
            InitializeComponent();
            runArgs = args;
        }

        #region 控件事件

        private void FirstProgress_Shown(object sender, EventArgs e)
        {
            // Taken before the thread starts because GetProcDir reads processes. The count only
            // sets the bar length: 150 processes give 150 ticks per pass.
            processes = Process.GetProcesses();
            progressBarStepping.Maximum = processes.Length;
            progressBarStepping.Value = 0;
            progressBarStepping.Step = 1;
            timerProgress.Start();

            // The search runs off the UI thread so the timer keeps animating while WMI queries and
            // file reads run.
            executingThread = new Thread(SetPath);
            executingThread.Start();
        }

        private void timerProgress_Tick(object sender, EventArgs e)
        {
            
            progressBarStepping.PerformStep();

            // Integer division: with Maximum 150 the check runs at Value 50. Because the bar
            // wraps, the check comes up again on each pass while the version stays below 4.5.
            if (progressBarStepping.Value == progressBarStepping.Maximum / 3 && IOBasic.RegEditerBase.GetNetVersion() < 4.5)
            {
                // The timer is paused while the installer runs, and WaitForExit holds the UI
                // thread during that time. It is restarted afterwards, also when starting the
                // installer throws.
                timerProgress.Stop();

                #region CheckNet
                try
                {
                    Process process = new Process();

                    // Root of the system directory, e.g. C:\ for C:\Windows\system32; the DALRAVIA
                    // folder is expected under it.
                    DirectoryInfo dir_System = new DirectoryInfo(Environment.SystemDirectory).Root;
                    process.StartInfo.FileName = FileIO.Combine(dir_System.FullName, "DALRAVIA\\NDP451.exe");
                    process.StartInfo.Arguments = "/passive /promptrestart";
                    process.StartInfo.UseShellExecute = false;

                    FileIO.AppendToTimeLog("start.log", "Check.NET");
                    FileIO.AppendToTimeLog("start.log", process.StartInfo.FileName);
                    FileIO.AppendToTimeLog("start.log", process.StartInfo.Arguments);

                    process.Start();
                    process.WaitForExit();
                }
                catch (Exception ex)
                {
                    FileIO.AppendToErrorLog(ex, "SetStart");
                }

                timerProgress.Start();
                #endregion
            }

            // Wrapping at Maximum - 1 keeps Value from reaching Maximum, so the launch block below
            // waits until the worker sets isFinished.
            if (progressBarStepping.Value == progressBarStepping.Maximum - 1 && !isFinished)
            {
                progressBarStepping.Value = 0;
            }

            if (progressBarStepping.Value == progressBarStepping.Maximum)
            {
                timerProgress.Stop();

                #region GetRunningFile
                try
                {
                    Process process = new Process();

                    DirectoryInfo dir_System = new DirectoryInfo(Environment.SystemDirectory).Root;
                    // ProgramW6432 is unset on 32-bit Windows, where Program Files is the only one.
                    DirectoryInfo dir_ProgramFiles = new DirectoryInfo(Environment.GetEnvironmentVariable("ProgramW6432") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));

                    // fileFlag was last written by the worker thread. 1 and 2 come from a digit
                    // prefix (all zeros or not) or from CheckFile's tail marker; 3 comes from a
                    // BIOS_, FW_ or ME_ prefix.
                    switch (fileFlag)
                    {
                        case 1:
                            process.StartInfo.FileName = FileIO.Combine(dir_System.FullName, "DALRAVIA\\UnzipDrivers.exe");
                            break;
                        case 2:
                            process.StartInfo.FileName = FileIO.Combine(dir_System.FullName, "DALRAVIA\\DriversSetup.exe");
                            break;
                        case 3:
                            process.StartInfo.FileName = FileIO.Combine(dir_ProgramFiles.FullName, "DALRAVIA\\TRCheck.exe");
                            break;
                        default:
                            FileInfo[] fileInfo = new FileInfo[]
                            {
                                new FileInfo(FileIO.Combine(dir_System.FullName, "DALRAVIA\\DriversSetup.exe")),
                                new FileInfo(FileIO.Combine(dir_System.FullName, "DALRAVIA\\UnzipDrivers.exe")),
                                new FileInfo(FileIO.Combine(dir_ProgramFiles.FullName, "DALRAVIA\\TRCheck.exe"))
                            };

                            // index keeps the most recently accessed of the files that exist. If
                            // none exist, index stays 0, Start throws, and the error is only logged.
                            int index = 0;
                            for (int i = 1; i < fileInfo.Length; i++)
                            {
                                // Example: if DriversSetup.exe is missing and the other two exist,
                                // i = 1 sets index 1 through the else branch. Then i = 2 replaces
                                // it only if TRCheck.exe was accessed later.
                                if (fileInfo[i].Exists && fileInfo[index].Exists)
                                {
                                    if (fileInfo[i].LastAccessTime > fileInfo[index].LastAccessTime)
                                    {
                                        index = i;
                                    }
                                }
                                else if (fileInfo[i].Exists)
                                {
                                    index = i;
                                }
                            }
                            process.StartInfo.FileName = fileInfo[index].FullName;
                            break;
                    }
                    
                    process.StartInfo.UseShellExecute = false;

                    FileIO.AppendToTimeLog("start.log", "GetRunningFile");
                    FileIO.AppendToTimeLog("start.log", process.StartInfo.FileName);
                    FileIO.AppendToTimeLog("start.log", process.StartInfo.Arguments);

                    // Started without waiting, since the application exits next.
                    process.Start();
                }
                catch (Exception ex)
                {
                    FileIO.AppendToErrorLog(ex, "SetStart");
                }

                // Runs whether or not the start succeeded. Application.Exit also raises
                // FormClosing, which stops a worker that is still running.
                Application.Exit();
                #endregion
            }
        }

        private string GetProcStr(string[] procs)
        {
            string procsStr = "";
            foreach (var item in procs)
            {
                procsStr += (item + ";");
            }
            return procsStr;
        }

        #endregion

        #region 函数

        /// <summary>
        /// Entry point of the worker thread: stores the found directory under the product key as
        /// DriverPath. Nothing is written to the registry when the search finds no directory.
        /// </summary>
        void SetPath()
        {
            string dir = GetProcDir();
            if (!string.IsNullOrEmpty(dir))
            {
                IOBasic.RegEditerBase.WriteProductValue("DALRAVIA", "DriverPath", dir);

                FileIO.AppendToTimeLog("start.log", "SetPath");
                FileIO.AppendToTimeLog("start.log", dir);
            }
            FileIO.AppendToTimeLog("start.log", dir);
        }

        /// <summary>
        /// 获取指定Id进程的父进程的Id
        /// </summary>
        /// <param name="pid"></param>
        /// <returns>父进程Id</returns>
        public static int GetParentProcess(int pid)
        {
            //获取指定进程
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From Win32_Process Where ProcessID=" + pid))
            using (ManagementObjectCollection moc = mos.Get())
            {
                //返回结果里面的det对象是父进程就是返回的那个Id
                foreach (ManagementObject mo in moc)
                {
                    using (mo)
                    {
                        // Process IDs are unique, so the first row's ParentProcessId is the
                        // answer; the -1 below means the process was not found.
                        return (Convert.ToInt32(mo["ParentProcessId"]));
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans every file in the folder of fi, not only fi itself, and returns the folder of the
        /// first file whose tail marker CheckFile recognises. fileFlag is overwritten on each try,
        /// so a miss leaves it at -1.
        /// </summary>
        private string GetProcPathFromFile(FileInfo fi)
        {
            foreach (var item in fi.Directory.GetFiles())
            {
                if (!string.IsNullOrEmpty(item.FullName))
                {
                    fileFlag = CheckFile(item.FullName);
                    if (fileFlag != -1)
                    {
                        isFinished = true;

                        FileIO.AppendToTimeLog("start.log", "GetProcPathFromFile");
                        FileIO.AppendToTimeLog("start.log", item.DirectoryName);

                        return item.DirectoryName;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 找出程序启动的绝对路径
        /// ex: C:\Users\user\UnzipDrivers.exe     所回传的绝对路径则为   C:\Users\user
        /// </summary>
        /// <returns></returns>
        private string GetProcDir()
        {
            // Search order: the parent process's folder first, then this program's own folder,
            // then every running process.
            Process thisProc = Process.GetCurrentProcess();
            string dir = null;
            if (thisProc != null)
            {
                // get parent process of current process
                try
                {
                    // For pid -1 GetProcessById throws, and MainModule can throw for processes
                    // this one cannot inspect. The empty catch then falls through to checking this
                    // program's own folder.
                    Process parentProcess = Process.GetProcessById(GetParentProcess(thisProc.Id));
                    if(parentProcess != null)
                    {
                        fi = new FileInfo(parentProcess.MainModule.FileName);
                        dir = GetProcPathFromFile(fi);
                        if (!string.IsNullOrEmpty(dir))
                        {
                            return dir;
                        }
                    }
                }
                catch
                {
                }

                fi = new FileInfo(thisProc.MainModule.FileName);
                dir = GetProcPathFromFile(fi);
                if (!string.IsNullOrEmpty(dir))
                {
                    return dir;
                }

            }
            // Each process is tried by file-name pattern first, then by its file's tail marker. A
            // process whose MainModule cannot be read is skipped by the catch.
            if (processes.Length > 1)
            {
                foreach (Process p in processes)
                {
                    try
                    {
                        fi = new FileInfo(p.MainModule.FileName);

                        // 找驱动包目录
                        if (Regex.IsMatch(fi.Name, @"^\d+_(.)*\."))
                        {
                            // Example: 000_pack.exe matches ^0+_ and gives 1. 12_pack.exe and
                            // 0012_pack.exe do not match, because ^0+_ needs only zeros before the
                            // underscore, so they give 2.
                            if (Regex.IsMatch(fi.Name, @"^0+_(.)*\."))
                            {
                                fileFlag = 1;
                                
                            }
                            else
                            {
                                fileFlag = 2;
                            }

                            isFinished = true;

                            FileIO.AppendToTimeLog("start.log", "GetDriverPath");
                            FileIO.AppendToTimeLog("start.log", fi.DirectoryName);

                            return fi.DirectoryName;
                        }

                        // 找TRCheck目录
                        if (Regex.IsMatch(fi.Name, @"^BIOS_(.)*\.") || Regex.IsMatch(fi.Name, @"^FW_(.)*\.") || Regex.IsMatch(fi.Name, @"^ME_(.)*\."))
                        {
                            // Names with a BIOS_, FW_ or ME_ prefix select the check tool.
                            fileFlag = 3;
                            isFinished = true;

                            FileIO.AppendToTimeLog("start.log", "GetCheckPath");
                            FileIO.AppendToTimeLog("start.log", fi.DirectoryName);

                            return fi.DirectoryName;
                        }

                        // 检查进程下文件
                        fileFlag = CheckFile(fi.FullName);
                        if (fileFlag != -1)
                        {
                            isFinished = true;

                            FileIO.AppendToTimeLog("start.log", "GetDriverPath");
                            FileIO.AppendToTimeLog("start.log", fi.DirectoryName);

                            return fi.DirectoryName;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
            }

            // Reached when nothing matched; setting isFinished still lets the timer finish.
            // fileFlag keeps whatever the last CheckFile call left, and a -1 there sends the
            // launch to the default case.
            isFinished = true;
            return null;
        }

        /// <summary>
        /// 根据文件类型判断是否为驱动包或者助手
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static int CheckFile(string filePath)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);
                // Skips all but the last 31 bytes, so ReadBytes(40) returns at most those 31. A
                // file under 31 bytes gives a negative count, ReadBytes throws, and the catch
                // returns -1.
                var seek = reader.BaseStream.Length - 31;
                reader.ReadBytes((int)seek);
                // Decoded with the system default code page; both sides are then lowercased, so
                // the marker match ignores case.
                string tailText = Encoding.Default.GetString(reader.ReadBytes(40));
                reader.Close();
                fs.Close();

                // The setup marker is tested before the wizard one, so a tail holding both returns
                // 2.
                if (tailText.ToLower().IndexOf("DALRAVIA driver setup".ToLower()) > -1)
                {
                    return 2;
                }

                if (tailText.ToLower().IndexOf("DALRAVIA driver wizard".ToLower()) > -1)
                {
                    return 1;
                }

                return -1;
            }
            catch
            {
                return -1;
            }
            finally
            {
                // Closes the file also when a read throws.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Stops the worker if the form closes while the search is still running.
        /// </summary>
        private void FirstProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (executingThread != null && executingThread.IsAlive)
            {
                executingThread.Abort();
            }
        }

        #endregion
    }
}
