namespace SetStart
{
    partial class FirstProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstProgress));
            this.progressBarStepping = new System.Windows.Forms.ProgressBar();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBarStepping
            // 
            this.progressBarStepping.Location = new System.Drawing.Point(30, 28);
            this.progressBarStepping.Name = "progressBarStepping";
            this.progressBarStepping.Size = new System.Drawing.Size(431, 29);
            this.progressBarStepping.TabIndex = 0;
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 1;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // FirstProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(494, 87);
            this.Controls.Add(this.progressBarStepping);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FirstProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DALRAVIA Driver Setup Start";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirstProgress_FormClosing);
            this.Shown += new System.EventHandler(this.FirstProgress_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarStepping;
        private System.Windows.Forms.Timer timerProgress;
    }
}
