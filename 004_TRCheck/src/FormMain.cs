/*
 * Shows this PC's model, CPU, GPU, OS and BIOS as read from an Operation object, logs them, and
 * runs a chain of checks that end the process with a distinct exit code when one fails. The
 * Operation is built only when the window is first shown, so every handler that uses opt depends
 * on FormMain_Shown having run. Three Ctrl key releases make the serial box visible. Typing in it
 * swaps the labels for data looked up by serial, and an empty box or CLOSE restores the PC's own
 * values kept in curModel. Labels copy their text on double-click, show their Tag on hover, and a
 * mouse press on them or on the form goes to UIResources.FormMove.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DetectBase;
using IOBasic;
using SNModelAnalyzer;
using TRCheck.Properties;
using MBasic = SNModelAnalyzer.MBasic;

namespace TRCheck
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Null until FormMain_Shown creates it; the serial box, install, SOP and close handlers
        /// all dereference it.
        /// </summary>
        private Operation opt;
        /// <summary>
        /// Clicks on labelBIOS, set back to 0 when timerMultiClick ticks or after the log folder
        /// opens on the third click.
        /// </summary>
        private int downCnt;
        /// <summary>
        /// Ctrl key releases seen by FormMain_KeyUp; it is also reset when the serial box is hidden
        /// by CLOSE or after an error.
        /// </summary>
        private int upCnt;
        /// <summary>
        /// The PC's own label texts in the order Model, CPU, GPU, OS, BIOS, so the labels can be
        /// restored after a serial lookup.
        /// </summary>
        private string[] curModel;

        /// <summary>
        /// Applied to every control on Load; SetDateFont never disposes this font or infoFont,
        /// because other controls may still use them.
        /// </summary>
        private Font globalFont;
        private Font infoFont;

        // 窗口的初始化
        public FormMain()
        {
            // 初始化字体
            globalFont = UIResources.InitFonts(UIResources.FontName.OPS3_0, 11);
            // Used by the serial box and the date label.
            infoFont = UIResources.InitFonts(UIResources.FontName.OPS3_0, 10);

            InitializeComponent();

            // Set after InitializeComponent so the labels are painted over the background image
            // without flicker.
            DoubleBuffered = true;

            this.buttonSOP.BackgroundImage = Resources.buttonSubmit;
            this.buttonInstall.BackgroundImage = Resources.buttonSubmit;

            // One slot per info label, filled in by InitPCInfo.
            curModel = new string[5];
            Focus();
        }

        // 初始化电脑信息
        private void InitPCInfo()
        {
            // This visibility also decides below whether the SOP link goes into the log.
            buttonSOP.Visible = opt.HasSOP();

            labelModel.Text = opt.GetModelString(true);
            // Tag is the hover text. For Model, GPU and BIOS it equals the label text, while CPU
            // and OS carry extra detail (PCCpuGen, OSMsg). Only the CPU and OS labels handle
            // hover.
            labelModel.Tag = labelModel.Text;
            curModel[0] = labelModel.Text;

            labelCPU.Text = opt.PcCpuString;
            labelCPU.Tag = opt.PCCpuGen;
            curModel[1] = labelCPU.Text;

            labelGPU.Text = opt.PcGpuString;
            labelGPU.Tag = labelGPU.Text;
            curModel[2] = labelGPU.Text;

            labelOS.Text = opt.OSVersionString;
            labelOS.Tag = opt.OSMsg;
            curModel[3] = labelOS.Text;

            labelBIOS.Text = opt.BIOSString;
            labelBIOS.Tag = labelBIOS.Text;
            curModel[4] = labelBIOS.Text;

            string pcMemorySize = opt.PCMemorySize;

            // The log block also holds the OS detail and the memory size, which no label shows.
            // Each entry ends with CRLF.
            string text = labelModel.Text + "\r\n" +
                          labelCPU.Text + "\r\n" +
                          labelGPU.Text + "\r\n" +
                          labelOS.Text + "\r\n" +
                          labelOS.Tag + "\r\n" +
                          labelBIOS.Text + "\r\n" +
                          pcMemorySize + "\r\n";
            if (buttonSOP.Visible)
            {
                text += opt.SOPLink + "\r\n";
            }

            // The assembly version line is written before the info block.
            FileOperation.AppendToPCLog("AssemblyVersion:\t" + Assembly.GetExecutingAssembly().GetName().Version);
            FileOperation.AppendToPCLog(text);

            BringToFront();
        }

        // 获得字符串数组中最长的一段
        private string GetLongest(string[] strAry)
        {
            // A null or empty array gives null.
            if (strAry != null && strAry.Length > 0)
            {
                int longestLength = 0;
                int longestIndex = 0;
                for (int i = 0; i < strAry.Length; i++)
                {
                    // Strict greater-than keeps the first of equal lengths, e.g.
                    // {"AB","CD1","EF2"} gives "CD1".
                    if (strAry[i].Length > longestLength)
                    {
                        longestLength = strAry[i].Length;
                        longestIndex = i;
                    }
                }

                return strAry[longestIndex].Trim();
            }

            return null;
        }

        // 获得有效的SN
        private string GetAvailableSn(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                string text = input.Trim().ToUpper();
                // Characters in this range become spaces, so they split the text like any
                // separator.
                text = Regex.Replace(text, "[\\u4e00-\\u9fa5]", " ");
                string[] separator = new string[]
                {
                    ",", ".", " ", "\\", "/", ":", "(", ")", "?", "\"", "'", "\uff0c", "\u3002", "\u3001", "\uff1a",
                    "\uff08", "\uff09", "\uff1f", "“", "‘", "’", "”", "\r", "\n"
                };
                // Empty pieces are dropped, e.g. "sn: ab12o (x)" becomes "SN: AB12O (X)" and
                // splits into {"SN","AB12O","X"}, so GetLongest picks "AB12O", which then becomes
                // "AB120".
                string[] strAry = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                // When every character is a separator the array is empty and text becomes null,
                // which the check below lets through unchanged.
                text = GetLongest(strAry);
                if (!string.IsNullOrEmpty(text) && !"CLOSE".StartsWith(text))
                {
                    // After this step the result holds no O or I, except while it spells the
                    // start of CLOSE, so that CLOSE can be typed. For example, "AB1O" becomes
                    // "AB10".
                    text = text.Replace("O", "0").Replace("I", "L");
                }

                return text;
            }

            // Null or empty input comes back as it is.
            return input;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 允许从任务栏最小化
                cp.Style |= 0x20000;
                // 合成绘制，减少闪烁
                cp.ExStyle |= 0x2000000;
                return cp;
            }
        }

        // 当指向的景象是label时，调用方法
        private void LabelHover(object sender)
        {
            // Only label events are wired here, so the cast holds.
            ShowLabelBalloon((Label) sender);
        }

        // 复制label的文本到剪贴板
        private void LabelCopy(object sender)
        {
            // Reached by double-clicking any of the five info labels.
            Clipboard.SetDataObject(((Control) sender).Text);
        }

        // 显示哪一个
        private void ShowLabelBalloon(Label lbl)
        {
            // Tag must not be null. In serial mode the OS Tag is "", so hovering shows nothing
            // new.
            ShowBalloon(lbl, lbl.Tag.ToString(), false);
        }

        // 显示字符串
        private void ShowBalloon(Control ctrl, string text, bool isBalloon = true)
        {
            // Empty text leaves whatever tooltip the control already had.
            if (!string.IsNullOrEmpty(text))
            {
                toolTipControl.ShowAlways = true;
                // Labels pass false and get a plain rectangular tooltip.
                toolTipControl.IsBalloon = isBalloon;
                toolTipControl.SetToolTip(ctrl, text);
            }
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            BringToFront();
            // Runs before Operation is built and before InitPCInfo appends its log lines.
            FileIO.ClearLogsExclude(new string[] { "start.log" });
            FileIO.CreateLogFolder();
            opt = new Operation();
            InitPCInfo();

            // The exit codes tell the failures apart: 3001 for the OS check, 1001 for model or
            // hardware, 3002 for BIOS.
            if (!opt.ShowCheckOS())
            {
                RegEditer.ClearReg();
                RegEditer.ClearUACFile();
                Environment.Exit(3001);
            }

            BringToFront();

            // On the first run a warning is shown. On later runs the install starts by itself
            // further down.
            if (opt.isFirstList())
            {
                opt.Warning();
                BringToFront();
            }

            // Short-circuit: CheckHard and CheckModelName run only when the checks before them
            // passed.
            if (!opt.CheckModelBase() || !opt.CheckHard() || !opt.CheckModelName())
            {
                RegEditer.ClearReg();
                RegEditer.ClearUACFile();
                Environment.Exit(1001);
            }
            else
            {
                BringToFront();
                // Model-only mode hides the install button and removes the log folder unless logs
                // are to be kept.
                if (!opt.IsModelOnly())
                {
                    buttonInstall.Enabled = true;
                    buttonInstall.Visible = true;
                }
                else
                {
                    buttonInstall.Enabled = false;
                    buttonInstall.Visible = false;
                    if (!opt.IsLogSave())
                    {
                        FileIO.DeleteLogFolder();
                    }
                }

                // The BIOS is checked before a later run's install starts by itself.
                if (!opt.CheckModelBIOS())
                {
                    try
                    {
                        RegEditer.ClearReg();
                        RegEditer.ClearUACFile();
                        Environment.Exit(3002);
                    }
                    catch
                    {
                    }
                }

                BringToFront();
                // The handler ignores its arguments, so calling it with nulls acts like a click.
                // Its Enabled test passes because the button was enabled above when not in
                // model-only mode.
                if (!opt.isFirstList())
                {
                    buttonInstall.Text = opt.GoOnButtonText;
                    buttonInstall_Click(null, null);
                }

                Focus();
            }

            BringToFront();
        }

        private void buttonSOP_Click(object sender, EventArgs e)
        {
            // Only visible when HasSOP returned true, so SOPLink is expected to be set.
            if (buttonSOP.Enabled)
            {
                Process.Start(opt.SOPLink);
            }
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            // Disabling first blocks a second run from a repeated click. In model-only mode
            // nothing happens.
            if (buttonInstall.Enabled && !opt.IsModelOnly())
            {
                buttonInstall.Enabled = false;
                // When FileRunning reports true the files are cleaned and a restart is requested
                // before the application exits. Otherwise it just exits.
                if (opt.FileRunning())
                {
                    buttonInstall.Text = opt.FinishButtonText;
                    Operation.FileClean(null);
                    Operation.SystemRestart();
                }

                Application.Exit();
            }
        }

        // 2S后点击次数清0
        private void timerMultiClick_Tick(object sender, EventArgs e)
        {
            downCnt = 0;
            timerMultiClick.Enabled = false;
        }

        // 连续点击
        private void labelBIOS_Click(object sender, EventArgs e)
        {
            // The 2000 ms timer sets the count back to zero when it ticks.
            timerMultiClick.Enabled = true;
            downCnt++;
            // Exactly three. If the folder fails to open, the count passes 3 and nothing more
            // happens until the timer resets it.
            if (downCnt == 3)
            {
                if (FileIO.OpenLogFolder())
                {
                    downCnt = 0;
                }
            }
        }

        // 文本框
        private void textBoxSN_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, infoFont);

            // Unhooking stops the Text assignment below from calling this handler again. It is
            // hooked back at the end, after the try and its catch.
            textBoxSN.TextChanged -= textBoxSN_TextChanged;

            // 获得有效的SN
            textBoxSN.Text = GetAvailableSn(textBoxSN.Text);
            try
            {
                // Text is already trimmed and upper-cased by GetAvailableSn, so this matches the
                // exact CLOSE test further down. opt.Clear("") goes with restoring the PC values.
                if (textBoxSN.Text.Trim().ToUpper() == "CLOSE" || textBoxSN.Text == "")
                {
                    labelModel.Text = curModel[0];
                    labelCPU.Text = curModel[1];
                    labelCPU.Tag = opt.PCCpuGen;
                    labelGPU.Text = curModel[2];
                    labelOS.Text = curModel[3];
                    labelOS.Tag = opt.OSMsg;
                    labelBIOS.Text = curModel[4];
                    opt.Clear("");
                }
                else
                {
                    // Called with the serial before every opt lookup below.
                    opt.Clear(textBoxSN.Text);
                    labelDate.Text = opt.GetDate("yyyy/MM/dd");
                    // Any style flag left from an earlier serial is cleared first, so only the
                    // marker for the current machine type remains. XOR removes it because the bit
                    // is known to be set.
                    if ((labelDate.Font.Style & FontStyle.Underline) != 0)
                    {
                        SetDateFont(labelDate.Font.Style ^ FontStyle.Underline);
                    }

                    if ((labelDate.Font.Style & FontStyle.Italic) != 0)
                    {
                        SetDateFont(labelDate.Font.Style ^ FontStyle.Italic);
                    }

                    if ((labelDate.Font.Style & FontStyle.Strikeout) != 0)
                    {
                        SetDateFont(labelDate.Font.Style ^ FontStyle.Strikeout);
                    }

                    // Official, Test and NPI underline the date, R_D and MFG_DU italicise it, MRB
                    // strikes it out, and any other type leaves it plain.
                    switch (opt.GetMachType())
                    {
                        case MBasic.MachineType.Official:
                        case MBasic.MachineType.Test:
                        case MBasic.MachineType.NPI:
                            SetDateFont(labelDate.Font.Style | FontStyle.Underline);
                            break;
                        case MBasic.MachineType.R_D:
                        case MBasic.MachineType.MFG_DU:
                            SetDateFont(labelDate.Font.Style | FontStyle.Italic);
                            break;
                        case MBasic.MachineType.MRB:
                            SetDateFont(labelDate.Font.Style | FontStyle.Strikeout);
                            break;
                        default:
                            break;
                    }

                    labelModel.Text = opt.GetModelString(false);
                    labelCPU.Text = opt.SnCpuInfo;
                    labelCPU.Tag = opt.SnCpuGen;
                    labelGPU.Text = opt.SnGpuInfo;
                    // An empty OS Tag makes hovering over the OS label show nothing.
                    labelOS.Text = "";
                    labelOS.Tag = "";
                    labelBIOS.Text = opt.SnModelInfo;
                }

                // Hides the box again and resets upCnt so three more Ctrl releases are needed to
                // reopen it.
                if (textBoxSN.Text == "CLOSE")
                {
                    textBoxSN.Visible = false;
                    labelDate.Visible = false;
                    upCnt = 0;
                    Focus();
                }
            }
            catch
            {
                // On any failure the date shows ERROR and the PC values come back, while the
                // serial box stays visible.
                labelDate.Text = "ERROR";
                labelModel.Text = curModel[0];
                labelCPU.Text = curModel[1];
                labelCPU.Tag = opt.PCCpuGen;
                labelGPU.Text = curModel[2];
                labelOS.Text = curModel[3];
                labelBIOS.Text = curModel[4];
                labelOS.Tag = opt.OSMsg;
                upCnt = 0;
                Focus();
            }

            // Replacing Text moves the caret to the start, so it is put back at the end for
            // further typing.
            textBoxSN.SelectionStart = textBoxSN.Text.Length;
            textBoxSN.TextChanged += textBoxSN_TextChanged;
        }

        // Gives labelDate a copy of its font in the given style. The replaced font is disposed
        // unless it is one of the shared fonts.
        private void SetDateFont(FontStyle style)
        {
            Font oldFont = labelDate.Font;
            labelDate.Font = new Font(oldFont, style);
            if (oldFont != globalFont && oldFont != infoFont)
            {
                oldFont.Dispose();
            }
        }

        // 按下ctrl，当超过3时，textBoxSN等变为显示
        private void FormMain_KeyUp(object sender, KeyEventArgs e)
        {
            // Releases are counted with no time limit, so three Ctrl releases at any pace reveal
            // the box.
            if (e.KeyCode == Keys.ControlKey)
            {
                upCnt++;
            }

            if (upCnt >= 3)
            {
                // If the box held text, this raises TextChanged and its empty branch restores the
                // PC values.
                textBoxSN.Text = "";
                textBoxSN.Visible = true;
                labelDate.Visible = true;
                buttonInstall.Visible = false;
                upCnt = 0;
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            RegEditer.RecordUAC();
            // Runs before Shown, so the fonts are in place before InitPCInfo fills the labels.
            UIResources.SetFont(Controls, globalFont);
        }

        // 文本
        private void labelModel_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void labelCPU_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void labelGPU_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void labelOS_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void labelBIOS_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void buttonSOP_TextChanged(object sender, EventArgs e)
        {
            UIResources.SetFont(sender, null);
        }

        private void labelDate_TextChanged(object sender, EventArgs e)
        {
            // The date label keeps infoFont, while the other labels pass null to SetFont.
            UIResources.SetFont(sender, infoFont);
        }

        private void labelOS_MouseHover(object sender, EventArgs e)
        {
            LabelHover(sender);
        }

        private void labelModel_DoubleClick(object sender, EventArgs e)
        {
            LabelCopy(sender);
        }

        private void labelCPU_DoubleClick(object sender, EventArgs e)
        {
            LabelCopy(sender);
        }

        private void labelGPU_DoubleClick(object sender, EventArgs e)
        {
            LabelCopy(sender);
        }

        private void labelOS_DoubleClick(object sender, EventArgs e)
        {
            LabelCopy(sender);
        }

        private void labelBIOS_DoubleClick(object sender, EventArgs e)
        {
            LabelCopy(sender);
        }

        private void labelCPU_MouseHover(object sender, EventArgs e)
        {
            LabelHover(sender);
        }

        private void FormMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Wired to the form and all five info labels, so a press on any of them goes to
            // FormMove.
            UIResources.FormMove(Handle);
        }

        private void buttonMin_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void buttonInstall_Enter(object sender, EventArgs e)
        {
            ((Button) sender).ForeColor = Color.FromArgb(255, 255, 255);
        }

        private void buttonInstall_Leave(object sender, EventArgs e)
        {
            ((Button) sender).ForeColor = Color.FromArgb(255, 255, 255);
        }

        /// <summary>
        /// Close clears the registry entries and the UAC file, and in model-only mode calls
        /// DelFileOnce before exiting with code 0.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            RegEditer.ClearReg();
            RegEditer.ClearUACFile();
            if (opt.IsModelOnly())
            {
                RegEditer.DelFileOnce(true);
            }

            Environment.Exit(0);
        }
    }
}
