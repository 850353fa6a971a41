/*
 * Application entry point: turns on visual styles, then runs a FirstProgress form on the STA main
 * thread until Application.Exit ends the loop.
 */
using System;
using System.Windows.Forms;

namespace SetStart
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(params string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FirstProgress());
        }
    }
}
