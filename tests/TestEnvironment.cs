using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The programs keep their state in files beside them and in the registry: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a test against the files beside the programs (Machine.ini, Setting.ini, ...), putting
    /// them back afterwards, with the logs and the stand-ins' records in a folder of its own and
    /// stubs/bin first on PATH.
    /// </summary>
    public class TestEnvironment : IDisposable
    {
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "suite-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Dictionary<string, string> saved = new Dictionary<string, string>();

        public TestEnvironment()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("IOBASIC_LOG_DIR", Path.Combine(Dir, "log"));
            Environment.SetEnvironmentVariable("WINSTUB_DIR", Path.Combine(Dir, "winstub"));
            string stubs = Path.GetFullPath(Path.Combine(BinDir, "..", "..", "..", "..", "stubs", "bin"));
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(stubs))
            {
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            }
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\DALRAVIA", false);
        }

        /// <summary>
        /// Replaces key=value lines in a file beside the programs, e.g. ("Machine.ini", "BIOS=1.02").
        /// </summary>
        public void Set(string file, params string[] lines)
        {
            string path = Path.Combine(BinDir, file);
            if (!saved.ContainsKey(path))
            {
                saved[path] = File.ReadAllText(path);
            }
            string[] text = File.ReadAllLines(path);
            foreach (string line in lines)
            {
                string key = line.Substring(0, line.IndexOf('=') + 1);
                int i = Array.FindIndex(text, x => x.StartsWith(key));
                text[i] = line;
            }
            File.WriteAllLines(path, text);
        }

        /// <summary>
        /// Replaces a whole file beside the programs.
        /// </summary>
        public void Write(string file, string text)
        {
            Set(file);
            File.WriteAllText(Path.Combine(BinDir, file), text);
        }

        public string Record(string name)
        {
            string path = Path.Combine(Dir, "winstub", name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public void Dispose()
        {
            foreach (var file in saved)
            {
                File.WriteAllText(file.Key, file.Value);
            }
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\DALRAVIA", false);
        }

        /// <summary>
        /// Answers every message box shown while it runs, and keeps the titles of those it
        /// answered.
        /// </summary>
        public static List<string> AnswerMessages(DialogResult answer, Action action)
        {
            var titles = new List<string>();
            using (new System.Threading.Timer(_ =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible))
                {
                    form.BeginInvoke(new Action(() =>
                    {
                        if (form.Visible)
                        {
                            var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            titles.Add(form.Text + "|" + (text == null ? "" : text.GetValue(form)));
                            form.DialogResult = answer;
                        }
                    }));
                }
            }, null, 300, 300))
            {
                action();
            }
            Thread.Sleep(100);
            return titles;
        }
    }
}
