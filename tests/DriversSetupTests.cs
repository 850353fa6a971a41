using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DriversSetup;
using IOBasic;
using Xunit;

namespace Tests
{
    public class DriversSetupTests : System.IDisposable
    {
        private readonly TestEnvironment env = new TestEnvironment();

        public void Dispose()
        {
            env.Dispose();
        }

        [Fact]
        public void OperationShowsTheMachine()
        {
            var opt = new Operation();
            Assert.Equal("Model: DALRAVIA Nova 15", opt.ModelString);
            Assert.Equal("CPU: 12th Gen Intel(R) Core(TM) i7-1260P", opt.PcCpuString);
            Assert.Equal("GPU: Intel(R) Iris(R) Xe Graphics", opt.PcGpuString);
            Assert.Equal("OS: 10.0.22631, 64-bit", opt.OSVersionString);
            Assert.Equal("BIOS: 1.07.03", opt.BIOSString);

            env.Set("Machine.ini", "Manufacturer=ACME", "GPU=");
            opt = new Operation();
            Assert.Equal("Model: Unknown brand (ACME)", opt.ModelString);
            Assert.Equal("GPU: Unknown", opt.PcGpuString);
        }

        [Fact]
        public void PackageCheckStopsOnWhatMissesUnlessSkipped()
        {
            Assert.Null(FormMain.CheckPackage(new Operation()));

            env.Set("Machine.ini", "OSVersion=10.0.19045", "OSCaption=Microsoft Windows 10 Pro");
            Assert.Equal("The current OS is Microsoft Windows 10 Pro, 64-bit", FormMain.CheckPackage(new Operation()));
            env.Set("settings.ini", "OS=TRUE");
            Assert.Null(FormMain.CheckPackage(new Operation()));

            env.Set("Machine.ini", "BIOS=1.02.00");
            Assert.EndsWith("BIOS: 1.02.00", FormMain.CheckPackage(new Operation()));
            env.Set("Machine.ini", "BIOS=1.07.03", "ModelName=DN99");
            Assert.EndsWith("Model: DALRAVIA Nova 15", FormMain.CheckPackage(new Operation()));
            env.Set("Machine.ini", "ModelName=DN15", "CPU=AMD Ryzen 7 7840U", "CPUGen=7");
            Assert.Contains("CPU: AMD Ryzen 7 7840U", FormMain.CheckPackage(new Operation()));

            env.Set("settings.ini", "Model=TRUE");
            Assert.Null(FormMain.CheckPackage(new Operation()));
        }

        [Fact]
        public void ModelBaseTakesTheLastListAndAnyEntryOfIt()
        {
            var opt = new Operation();
            Assert.True(opt.CheckModelBase("QTA", new[] { "i9-13900H", "i7-1260P" }, new[] { "12" }, null, null));
            Assert.False(opt.CheckModelBase("QTA", new[] { "i7-1260P" }, null, new[] { "Radeon", "GeForce" }, null));
            Assert.False(opt.CheckModelBase(" QTA ", null, new[] { "13" }, null, null));
            // Another ODM's package is not checked against this machine.
            Assert.True(opt.CheckModelBase("QTB", new[] { "i9-13900H" }, null, null, null));
        }

        [Fact]
        public void ControllerReadsThisMachinesDriversFromDriverPathAndInstallsThem()
        {
            string package = Path.Combine(env.Dir, "package");
            Directory.CreateDirectory(Path.Combine(package, "LAN"));
            File.WriteAllText(Path.Combine(package, "Drivers.ini"), "[Package]\nDrivers=4\n" +
                "[Driver1]\nName=LAN\nLevel=Optional\nDirectory=LAN\nPath=ok.sh\nArg=/s\nHardID=PCI\\VEN_10EC\n" +
                "[Driver2]\nName=Other ODM\nODM=QTB\n[Driver3]\nName=Windows 10\nOS=10\n" +
                "[Driver4]\nName=Broken\nModel=DN17,DN15\nOS=10,11\nDirectory=LAN\nPath=fail.sh\n");
            File.WriteAllText(Path.Combine(package, "LAN", "ok.sh"), "#!/bin/sh\necho \"$@\" > args.txt\n");
            File.WriteAllText(Path.Combine(package, "LAN", "fail.sh"), "#!/bin/sh\nexit 3\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(package, "LAN", "ok.sh") + " " + Path.Combine(package, "LAN", "fail.sh")).WaitForExit();
            RegEditerBase.WriteProductValue("DALRAVIA", "DriverPath", package);

            DriversController drivers;
            new Operation().InitDriversInfo(out drivers);

            Assert.Equal(new[] { "LAN", "Broken" }, drivers.Drivers.ConvertAll(d => d.Name));
            DriverInfo lan = drivers.Drivers[0];
            Assert.Equal(BasicData.DriverNecessity.Optional, lan.Level);
            Assert.Equal(Path.Combine(package, "LAN"), lan.Directory);
            Assert.True(drivers.Drivers[1].IsLast);

            drivers.Install(lan);
            drivers.Install(drivers.Drivers[1]);
            Assert.Equal(BasicData.InstallStatus.Installed, lan.Status);
            Assert.Equal("/s", File.ReadAllText(Path.Combine(package, "LAN", "args.txt")).Trim());
            Assert.Equal(BasicData.InstallStatus.Failed, drivers.Drivers[1].Status);
        }

        [Fact]
        public void ProgressBarStepsAndSnapsToItsMaximum()
        {
            var bar = new CustomProgressBar { Width = 400, Maximum = 200, Step = 0 };
            PictureBox fill = (PictureBox)typeof(CustomProgressBar).GetField("pictureBoxProgress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);

            bar.Value = 50;
            Assert.Equal(100, fill.Width);
            bar.Value = -5;
            Assert.Equal(0, bar.Value);
            Assert.Equal(0, fill.Width);

            bar.Maximum = 3;
            bar.PerformStep();
            Assert.Equal(1, bar.Value);
            bar.Step = 5;
            bar.PerformStep();
            Assert.Equal(3, bar.Value);
            Assert.Equal(400, fill.Width);
        }
    }
}
