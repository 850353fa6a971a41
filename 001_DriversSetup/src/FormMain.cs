using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DetectBase;
using IOBasic;

namespace DriversSetup
{
    public partial class FormMain : Form
    {
        private Operation opt;
        private DriversController drivers;

        public FormMain()
        {
            InitializeComponent();
            Icon = Operation.Icon;
            progressBar.Value = 0;
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            opt = new Operation();
            // Without a working Detection.dll, Operation has told the user and asked the application
            // to exit.
            if (IsDisposed || !Visible)
            {
                return;
            }

            labelModel.Text = opt.ModelString;
            labelCPU.Text = opt.PcCpuString;
            labelGPU.Text = opt.PcGpuString;
            labelOS.Text = opt.OSVersionString;
            labelBIOS.Text = opt.BIOSString;

            string failed = CheckPackage(opt);
            if (failed != null)
            {
                MessageBox.Show(failed, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
                return;
            }

            opt.InitDriversInfo(out drivers);
            foreach (DriverInfo driver in drivers.Drivers)
            {
                string[] ids = driver.HardID.Split(';');
                string[,] rows = new string[ids.Length, 1];
                for (int i = 0; i < ids.Length; i++)
                {
                    rows[i, 0] = ids[i];
                }
                driver.Status = driver.HardID == "" || opt.CheckHardID(rows) >= 0 ? BasicData.InstallStatus.Ready : BasicData.InstallStatus.NoDevice;
                listViewDrivers.Items.Add(new ListViewItem(new string[] { driver.Name, driver.Status.ToString() }));
            }
            buttonInstall.Enabled = drivers.Drivers.Exists(d => d.Status == BasicData.InstallStatus.Ready);
        }

        /// <summary>
        /// Checks the driver package's targets against this machine, as settings.ini's [SKIP]
        /// allows. Returns the message naming what failed, or null when all fits.
        /// </summary>
        internal static string CheckPackage(Operation opt)
        {
            if (!opt.IsSkipOS() && opt.CheckOS(DriversController.Target("OS")) != DetectBasic.OSType.Compatible)
            {
                return opt.CurrentOSMsg;
            }

            if (opt.IsSkipModel())
            {
                return null;
            }

            string failed = null;
            if (!opt.CheckBrand())
            {
                failed = opt.ModelString;
            }
            else
            {
                opt.CheckModelName(GetSettings.Sort(GetSettings.ReadIniAllKeys("Series", DriversController.PackageFile)));
                if (DetectBasic.Flag.IsSet(DetectBasic.Flag.Status.ModelNotSupport))
                {
                    failed = opt.ModelString;
                }
                else if (!opt.CheckModelBase(DriversController.Target("ODM") ?? "", List("CPU"), List("CPUG"), List("GPU"), List("GPUG")))
                {
                    failed = opt.PcCpuString + "\r\n" + opt.PcGpuString;
                }
                else if (!opt.CheckModelBIOS(DriversController.Target("BIOS"), DriversController.Target("BIOSLck")))
                {
                    failed = opt.BIOSString;
                }
            }
            return failed == null ? null : "This driver package is not for this computer:\r\n" + failed;
        }

        private static string[] List(string key)
        {
            string value = DriversController.Target(key);
            return value == null ? null : value.Split(',');
        }

        /// <summary>
        /// Installs the drivers whose hardware is present, one after another, stepping the bar.
        /// </summary>
        private async void buttonInstall_Click(object sender, EventArgs e)
        {
            buttonInstall.Enabled = false;
            List<DriverInfo> ready = drivers.Drivers.FindAll(d => d.Status == BasicData.InstallStatus.Ready);
            progressBar.Maximum = ready.Count;
            progressBar.Value = 0;
            foreach (DriverInfo driver in ready)
            {
                ShowStatus(driver, BasicData.InstallStatus.Installing);
                await Task.Run(() => drivers.Install(driver));
                ShowStatus(driver, driver.Status);
                progressBar.PerformStep();
            }
        }

        private void ShowStatus(DriverInfo driver, BasicData.InstallStatus status)
        {
            driver.Status = status;
            listViewDrivers.Items[driver.ShownIndex].SubItems[1].Text = status.ToString();
        }
    }
}
