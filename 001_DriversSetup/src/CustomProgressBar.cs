/*
 * A Windows Forms control that draws progress by stretching a fill image across a background
 * image, with a "Loading" label whose dots animate on a timer. Callers drive it through Value or
 * PerformStep; each Value change calls SetPosition, which sizes the fill from Value and Maximum.
 * PerformStep starts the animation while progress remains and stops it, clearing the label, once
 * Maximum is reached.
 */
namespace DriversSetup
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class CustomProgressBar : UserControl
    {
        private IContainer components;
        private int _max = 200;
        private int _step = 1;
        private int _value;
        private Timer timerAnimation;
        private PictureBox pictureBoxProgress;
        private Label labelLoading;

        public CustomProgressBar()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.InitializeComponent();
            // Parenting the label to the fill picture makes it draw over the fill; it stays hidden
            // until PerformStep first advances.
            this.labelLoading.Parent = this.pictureBoxProgress;
            this.labelLoading.Visible = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Sets the Win32 WS_EX_COMPOSITED extended style, so the control and its children
                // paint together double-buffered and the stretching fill does not flicker.
                createParams.ExStyle |= 0x02000000;
                return createParams;
            }
        }
        [DefaultValue(typeof(int), "0")]
        [Description("Value")]
        public int Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // Negative values clamp to 0, but there is no upper clamp against Maximum.
                if (value < 0)
                {
                    this._value = 0;
                    this.SetPosition(0);
                }
                else
                {
                    this._value = value;
                    this.SetPosition(value);
                }
            }
        }

        [Description("Step"), DefaultValue(typeof(int), "1")]
        public int Step
        {
            get
            {
                return this._step;
            }
            set
            {
                // Clamping to at least 1 means each PerformStep call always moves Value forward.
                if (value < 1)
                {
                    this._step = 1;
                }
                else
                {
                    this._step = value;
                }
            }
        }

        [Description("Frequency(ms)"), DefaultValue(typeof(int), "200")]
        public int Frequency
        {
            get
            {
                return this.timerAnimation.Interval;
            }
            set
            {
                // The timer takes no interval below 1 ms.
                if (value < 1)
                {
                    this.timerAnimation.Interval = 100;
                }
                else
                {
                    this.timerAnimation.Interval = value;
                }
            }
        }

        [Description("Maximum"), DefaultValue(typeof(int), "200")]
        public int Maximum
        {
            get
            {
                return this._max;
            }
            set
            {
                if (value < 0)
                {
                    this._max = 0;
                }
                else
                {
                    this._max = value;
                }
            }
        }

        public void SetPosition(int number)
        {
            float width = this.Width;
            // With Maximum 0 the fill stays empty. A Value above Maximum makes the fill wider than
            // the control.
            float ratio = this.Maximum == 0 ? 0f : (float)number / this.Maximum;
            this.pictureBoxProgress.Width = Convert.ToInt32(width * ratio);
        }

        public void PerformStep()
        {
            // Example: Maximum 200, Step 1, Value 198 steps to 199; the next call, since 200 is
            // not below 200, sets Value to exactly 200 and ends the animation, so Value never
            // passes Maximum here.
            if ((this.Value + this.Step) < this.Maximum)
            {
                this.Value += this.Step;
                this.labelLoading.Visible = true;
                this.timerAnimation.Start();
            }
            else
            {
                this.Value = this.Maximum;
                this.timerAnimation.Stop();
                this.pictureBoxProgress.Image = null;
                this.labelLoading.Visible = false;
            }
        }

        private void timerAnimation_Tick(object sender, EventArgs e)
        {
            // Split yields one more part than there are dots, so "Loading..." gives 4 parts; dots
            // are added each tick until there are six, then the text resets to "Loading" with
            // none.
            if (this.labelLoading.Text.Split(new char[] { '.' }).Length > 6)
            {
                this.labelLoading.Text = "Loading";
            }
            else
            {
                this.labelLoading.Text = this.labelLoading.Text + ".";
            }
        }

        private void pictureBoxProgress_Click(object sender, EventArgs e)
        {
            // Forwards clicks on the child controls so they raise this control's own Click event.
            base.OnClick(e);
        }

        private void labelLoading_Click(object sender, EventArgs e)
        {
            base.OnClick(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // The container owns the animation timer, so disposing it also disposes the timer.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fill starts 2 pixels in from the control's edge, while SetPosition computes its
        /// width from the full control width.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.timerAnimation = new Timer(this.components);
            this.pictureBoxProgress = new PictureBox();
            this.labelLoading = new Label();
            ((ISupportInitialize)this.pictureBoxProgress).BeginInit();
            base.SuspendLayout();
            this.timerAnimation.Interval = 200;
            this.timerAnimation.Tick += new EventHandler(this.timerAnimation_Tick);
            this.pictureBoxProgress.BackgroundImage = DriversSetup.Properties.Resources.fillBar;
            this.pictureBoxProgress.ErrorImage = null;
            this.pictureBoxProgress.InitialImage = null;
            this.pictureBoxProgress.Location = new Point(2, 2);
            this.pictureBoxProgress.Name = "pictureBoxProgress";
            this.pictureBoxProgress.Size = new Size(361, 20);
            this.pictureBoxProgress.TabIndex = 0;
            this.pictureBoxProgress.TabStop = false;
            this.pictureBoxProgress.Click += new EventHandler(this.pictureBoxProgress_Click);
            this.labelLoading.Dock = DockStyle.Left;
            this.labelLoading.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelLoading.ForeColor = SystemColors.AppWorkspace;
            this.labelLoading.ImageAlign = ContentAlignment.MiddleRight;
            this.labelLoading.Location = new Point(0, 0);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new Size(175, 24);
            this.labelLoading.TabIndex = 1;
            this.labelLoading.Text = "Loading...";
            this.labelLoading.Click += new EventHandler(this.labelLoading_Click);
            this.BackColor = Color.Transparent;
            this.BackgroundImage = DriversSetup.Properties.Resources.emptyBar;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.Controls.Add(this.labelLoading);
            base.Controls.Add(this.pictureBoxProgress);
            this.DoubleBuffered = true;
            base.Name = "CustomProgressBar";
            base.Size = new Size(603, 24);
            ((ISupportInitialize)this.pictureBoxProgress).EndInit();
            base.ResumeLayout(false);
        }
    }
}
