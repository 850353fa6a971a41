using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TRCheck
{
    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        private const int SW_SHOWDEFAULT = 10;

        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool isAutoCheck = false;

            if (args != null && args.Length != 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].StartsWith("-atsm")) 
                    {
                        isAutoCheck = true;
                    }
                }
            }

            // The "-atsm" switch skips the single-instance check, so an automatic start still runs
            // when another copy exists. Otherwise an already-running copy is brought to the front
            // instead.
            if (!HasProc() | isAutoCheck)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new FormMain());
            }
        }

        public static bool HasProc()
        {
            bool result = false;
            Process[] p;
            Process curr = Process.GetCurrentProcess();
            p = Process.GetProcessesByName(curr.ProcessName);

            if (p.Length > 1)
            {
                foreach (Process pro in p)
                {
                    if (pro.Id != curr.Id)
                    {
                        // Only a process started from this same executable path counts. A process
                        // that shares the name but lives elsewhere is ignored. Reading MainModule
                        // on another process can throw if access is refused.
                        if (pro.MainModule.FileName == System.Reflection.Assembly.GetExecutingAssembly().Location.Replace("/", "\\"))
                        {
                            IntPtr hwnd = pro.MainWindowHandle;
                            if (IsIconic(hwnd))
                            {
                                ShowWindowAsync(hwnd, SW_SHOWDEFAULT);
                            }
                            SetForegroundWindow(hwnd);
                            result = true;
                            break;
                        }
                    }//if
                }
            }//if

            return result;
        }//HasProc()
    }
}
