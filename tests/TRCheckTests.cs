using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using TRCheck;
using Xunit;

namespace Tests
{
    public class TRCheckTests : IDisposable
    {
        private const string SettingIni = "Language/en-US/Setting.ini";
        private readonly TestEnvironment env = new TestEnvironment();

        public void Dispose()
        {
            RegEditer.AutoStart(false);
            env.Dispose();
        }

        private static string ProductKey
        {
            get { return "SOFTWARE\\DALRAVIA\\" + Application.ProductName; }
        }

        /// <summary>
        /// Makes the recorded step look as if it was written before this boot.
        /// </summary>
        private static void Reboot()
        {
            Registry.CurrentUser.OpenSubKey(ProductKey, true).SetValue("LastWriteTime", DateTime.MinValue.ToString("o"));
        }

        [Fact]
        public void SampleMachineShowsItsInfoAndPassesEveryCheck()
        {
            var opt = new Operation();
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () =>
            {
                Assert.True(opt.ShowCheckOS());
                Assert.True(opt.CheckModelBase());
                Assert.True(opt.CheckModelName());
                Assert.True(opt.CheckModelBIOS());
            });
            Assert.Empty(shown);
            Assert.Equal("Model: DALRAVIA Nova 15 DN15-A2", opt.GetModelString(true));
            Assert.Equal("CPU: 12th Gen Intel(R) Core(TM) i7-1260P", opt.PcCpuString);
            Assert.Equal("OS: 10.0.22631, 64-bit", opt.OSVersionString);
            Assert.Equal("BIOS: 1.07.03", opt.BIOSString);
            Assert.True(opt.HasSOP());
        }

        [Fact]
        public void OSCheckStopsOnOldOr32BitWindowsAndAsksOnPreviews()
        {
            env.Set("Machine.ini", "OSVersion=10.0.19045", "OSCaption=Microsoft Windows 10 Pro");
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().ShowCheckOS()));
            Assert.Contains("needs Windows 11", Assert.Single(shown));

            env.Set("Machine.ini", "OSVersion=10.0.22631", "OSBits=32");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().ShowCheckOS()));
            Assert.Contains("64-bit", Assert.Single(shown));

            env.Set("Machine.ini", "OSVersion=10.0.26200", "OSBits=64", "OSCaption=Microsoft Windows 11 Insider Preview");
            TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.True(new Operation().ShowCheckOS()));
            TestEnvironment.AnswerMessages(DialogResult.Cancel, () => Assert.False(new Operation().ShowCheckOS()));
        }

        [Fact]
        public void HardwareChecksNameWhatMissed()
        {
            env.Set(SettingIni, "CPU=i9-13900H");
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelBase()));
            Assert.Contains("processor", Assert.Single(shown));

            env.Set(SettingIni, "CPU=i5-1240P,i7-1260P", "GPU=Radeon");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelBase()));
            Assert.Contains("graphics", Assert.Single(shown));

            env.Set(SettingIni, "2=DN17", "1=DN17");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelName()));
            Assert.Contains("hardware of this computer", Assert.Single(shown));

            env.Set(SettingIni, "HardID=PCI\\VEN_10DE");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckHard()));
            Assert.Contains("hardware this update is for", Assert.Single(shown));
        }

        [Fact]
        public void BIOSCheckStopsOnOlderLockedOrLatestUnlessTheUserGoesOn()
        {
            env.Set(SettingIni, "BIOS=1.08.00");
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelBIOS()));
            Assert.Contains("older", Assert.Single(shown));

            env.Set(SettingIni, "BIOS=1.05.00", "BIOSLck=1.06.00");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelBIOS()));
            Assert.Contains("does not fit", Assert.Single(shown));

            env.Set(SettingIni, "BIOSLck=", "BIOSLst=1.7.3");
            TestEnvironment.AnswerMessages(DialogResult.Cancel, () => Assert.True(new Operation().CheckModelBIOS()));
            TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().CheckModelBIOS()));
        }

        [Fact]
        public void ModelOnlySkipsTheChecks()
        {
            env.Set(SettingIni, "ModelOnly=TRUE", "CPU=i9-13900H", "BIOS=2.00", "HardID=PCI\\VEN_10DE");
            var opt = new Operation();
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () =>
            {
                Assert.True(opt.CheckModelBase() && opt.CheckHard() && opt.CheckModelName() && opt.CheckModelBIOS());
            });
            Assert.Empty(shown);
            Assert.True(opt.IsModelOnly());
            Assert.False(opt.IsLogSave());
        }

        [Fact]
        public void UnknownBrandIsShownWithAWarning()
        {
            env.Set("Machine.ini", "Manufacturer=ACME");
            string model = null;
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => model = new Operation().GetModelString(true));
            Assert.Equal("Model: Unknown brand (ACME)", model);
            Assert.Single(shown);
        }

        [Fact]
        public void StepIndexResumesAfterARebootAndRetriesWithoutOne()
        {
            Assert.True(new Operation().isFirstList());

            RegEditer.WriteListIndex(0);
            var opt = new Operation();
            Assert.True(opt.isFirstList());
            Assert.True(opt.HasSOP());

            Reboot();
            opt = new Operation();
            Assert.False(opt.isFirstList());
            Assert.False(opt.HasSOP());
        }

        [Fact]
        public void StepRunsItsUpdaterTurnsOnAutostartAndRestarts()
        {
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().FileRunning()));

            Assert.Equal(3, shown.Count);
            Assert.Contains("updater.sh /bios 1.09.00", env.Record("updater.sh.log"));
            Assert.Contains("shutdown.exe -r -t 10", env.Record("shutdown.exe.log"));
            Assert.Equal(0, RegEditer.ReadListIndex());
            string run = (string)Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run").GetValue(Application.ProductName);
            Assert.EndsWith("\" -atsm", run);
        }

        [Fact]
        public void LastStepFinishesCleansUpAndQueuesTheAppFolder()
        {
            RegEditer.AutoStart(true);
            RegEditer.WriteListIndex(1);
            Reboot();
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.True(new Operation().FileRunning()));

            Assert.Contains("complete", Assert.Single(shown));
            Assert.Equal(-1, RegEditer.ReadListIndex());
            Assert.Null(Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run").GetValue(Application.ProductName));

            string app = Path.Combine(env.Dir, "app");
            Directory.CreateDirectory(Path.Combine(app, "Update"));
            File.WriteAllText(Path.Combine(app, "Update", "updater.sh"), "");
            Operation.FileClean(app);
            Operation.SystemRestart();
            System.Threading.Thread.Sleep(500);
            // Depth first: a subfolder's files, then the subfolder (queued by itself and by its
            // parent), then the folder.
            Assert.Equal(new[] { "updater.sh", "Update", "Update", "app" },
                Array.ConvertAll(env.Record("PendingFileRenameOperations.txt").Trim().Split('\n'), x => Path.GetFileName(x.Split('\t')[0])));
            Assert.Contains("shutdown.exe -r -t 5", env.Record("shutdown.exe.log"));
        }

        [Fact]
        public void StepIsRefusedByItsRegistryCheckOrAMissingProgram()
        {
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\DALRAVIA\\Firmware", "BIOS", "1.10.00");
            env.Write(SettingIni, "[HardInfo]\nList=1\n[List1]\nPath=Update\\updater.sh\nRegCheckRoot=HKEY_CURRENT_USER\nRegCheckSubKey=SOFTWARE\\DALRAVIA\\Firmware\n" +
                "RegCheckKey=BIOS\nRegCheckValue=1.9.0\nRegCheckForce=TRUE\nRegCheckWarning=Wrong firmware\n");
            var shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => Assert.False(new Operation().FileRunning()));
            Assert.Contains("Wrong firmware", Assert.Single(shown));
            Assert.Equal("", env.Record("updater.sh.log"));

            env.Set(SettingIni, "RegCheckForce=FALSE");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => new Operation().FileRunning());
            Assert.Empty(shown);
            Assert.Contains("updater.sh", env.Record("updater.sh.log"));

            env.Set(SettingIni, "Path=Update\\missing.sh");
            shown = TestEnvironment.AnswerMessages(DialogResult.OK, () => new Operation().FileRunning());
            Assert.StartsWith("File not found", Assert.Single(shown));
        }

        [Fact]
        public void SerialNumberShowsItsModelAndUnknownOnesFail()
        {
            var opt = new Operation();
            opt.Clear("DN15A2000456");
            Assert.Equal("Model: Nova 15 DN15-A2", opt.GetModelString(false));
            Assert.Equal("i5-1240P", opt.SnCpuInfo);
            Assert.Equal("12th generation", opt.SnCpuGen);
            Assert.Equal("Nova 15 engineering sample", opt.SnModelInfo);
            Assert.Equal("2022/11/02", opt.GetDate("yyyy/MM/dd"));
            Assert.Equal(SNModelAnalyzer.MBasic.MachineType.R_D, opt.GetMachType());
            Assert.ThrowsAny<Exception>(() => opt.Clear("DN15A2999999"));
            opt.Clear("");
            Assert.Equal(SNModelAnalyzer.MBasic.MachineType.Unknown, opt.GetMachType());
        }

        [Fact]
        public void SerialNumberBoxShowsTheSNAndCLOSEHidesIt()
        {
            var form = new FormMain();
            Func<string, Control> control = name => (Control)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            typeof(FormMain).GetField("opt", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new Operation());
            TestEnvironment.AnswerMessages(DialogResult.OK, () => typeof(FormMain).GetMethod("InitPCInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));
            Control box = control("textBoxSN");

            box.Text = "sn: dn15a2000123";
            Assert.Equal("DN15A2000123", box.Text);
            Assert.Equal("Model: Nova 15 DN15-A2", control("labelModel").Text);
            Assert.Equal("i7-1260P", control("labelCPU").Text);
            Assert.Equal("2023/03/14", control("labelDate").Text);
            Assert.True(control("labelDate").Font.Underline);

            box.Text = "DN15A2999999";
            Assert.Equal("ERROR", control("labelDate").Text);
            Assert.Equal("CPU: 12th Gen Intel(R) Core(TM) i7-1260P", control("labelCPU").Text);

            // Out of the hidden form, the box's and the date's own visibility can be read.
            form.Controls.Remove(box);
            form.Controls.Remove(control("labelDate"));
            box.Visible = control("labelDate").Visible = true;
            foreach (string typed in new[] { "c", "cl", "clo", "clos", "close" })
            {
                box.Text = typed;
            }
            Assert.False(box.Visible || control("labelDate").Visible);
            Assert.Equal("Model: DALRAVIA Nova 15 DN15-A2", control("labelModel").Text);
        }

        [Fact]
        public void TypedSerialNumbersAreCleanedAndCLOSESurvivesTyping()
        {
            var form = (FormMain)FormatterServices.GetUninitializedObject(typeof(FormMain));
            MethodInfo clean = typeof(FormMain).GetMethod("GetAvailableSn", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string, string> sn = x => (string)clean.Invoke(form, new object[] { x });

            Assert.Equal("DN15A2000123", sn("sn: dn15a2000123 (x)"));
            Assert.Equal("AB10", sn("ab1o，x"));
            Assert.Equal("DN15L0", sn(" dn15io "));
            Assert.Null(sn(" , "));
            foreach (string typed in new[] { "C", "CL", "CLO", "CLOS", "CLOSE" })
            {
                Assert.Equal(typed, sn(typed.ToLower()));
            }
            Assert.Equal("CL0SED", sn("closed"));
        }
    }
}
