namespace TRCheck
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.Button buttonSOP;
		private System.Windows.Forms.Label labelModel;
		private System.Windows.Forms.Label labelCPU;
		private System.Windows.Forms.Label labelGPU;
		private System.Windows.Forms.Label labelOS;
		private System.Windows.Forms.Label labelBIOS;
		private System.Windows.Forms.Timer timerMultiClick;
		private System.Windows.Forms.TextBox textBoxSN;
		private System.Windows.Forms.Label labelDate;


        private System.Windows.Forms.ToolTip toolTipControl;
        private System.Windows.Forms.Button buttonInstall;
        private CustomMinBtn minButton;
        private CustomCloseBtn closeButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.buttonSOP = new System.Windows.Forms.Button();
			this.labelModel = new System.Windows.Forms.Label();
			this.labelCPU = new System.Windows.Forms.Label();
			this.labelGPU = new System.Windows.Forms.Label();
			this.labelOS = new System.Windows.Forms.Label();
			this.labelBIOS = new System.Windows.Forms.Label();
			this.timerMultiClick = new System.Windows.Forms.Timer(this.components);
			this.textBoxSN = new System.Windows.Forms.TextBox();
			this.labelDate = new System.Windows.Forms.Label();
            this.toolTipControl = new System.Windows.Forms.ToolTip(this.components);
            this.buttonInstall = new System.Windows.Forms.Button();
            this.minButton = new TRCheck.CustomMinBtn();
            this.closeButton = new TRCheck.CustomCloseBtn();
            this.SuspendLayout();
            // 
            // buttonSOP
            // 
            this.buttonSOP.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonSOP, "buttonSOP");
            this.buttonSOP.FlatAppearance.BorderSize = 0;
            this.buttonSOP.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.buttonSOP.Name = "buttonSOP";
            this.buttonSOP.UseVisualStyleBackColor = false;
            this.buttonSOP.TextChanged += new System.EventHandler(this.buttonSOP_TextChanged);
            this.buttonSOP.Click += new System.EventHandler(this.buttonSOP_Click);
            // 
            // labelModel
            // 
            this.labelModel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelModel, "labelModel");
            this.labelModel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelModel.Name = "labelModel";
			this.labelModel.TextChanged += new System.EventHandler(this.labelModel_TextChanged);
			this.labelModel.DoubleClick += new System.EventHandler(this.labelModel_DoubleClick);
            this.labelModel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
            // 
            // labelCPU
            // 
            this.labelCPU.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelCPU, "labelCPU");
            this.labelCPU.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelCPU.Name = "labelCPU";
			this.labelCPU.TextChanged += new System.EventHandler(this.labelCPU_TextChanged);
			this.labelCPU.DoubleClick += new System.EventHandler(this.labelCPU_DoubleClick);
			this.labelCPU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			this.labelCPU.MouseHover += new System.EventHandler(this.labelCPU_MouseHover);
			// 
			// labelGPU
			// 
			this.labelGPU.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelGPU, "labelGPU");
			this.labelGPU.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.labelGPU.Name = "labelGPU";
			this.labelGPU.TextChanged += new System.EventHandler(this.labelGPU_TextChanged);
			this.labelGPU.DoubleClick += new System.EventHandler(this.labelGPU_DoubleClick);
			this.labelGPU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			// 
			// labelOS
			// 
			this.labelOS.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelOS, "labelOS");
			this.labelOS.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.labelOS.Name = "labelOS";
			this.labelOS.TextChanged += new System.EventHandler(this.labelOS_TextChanged);
			this.labelOS.DoubleClick += new System.EventHandler(this.labelOS_DoubleClick);
			this.labelOS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			this.labelOS.MouseHover += new System.EventHandler(this.labelOS_MouseHover);
			// 
			// labelBIOS
			// 
			this.labelBIOS.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelBIOS, "labelBIOS");
			this.labelBIOS.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.labelBIOS.Name = "labelBIOS";
			this.labelBIOS.TextChanged += new System.EventHandler(this.labelBIOS_TextChanged);
			this.labelBIOS.Click += new System.EventHandler(this.labelBIOS_Click);
			this.labelBIOS.DoubleClick += new System.EventHandler(this.labelBIOS_DoubleClick);
			this.labelBIOS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			// 
			// timerMultiClick
			// 
			this.timerMultiClick.Interval = 2000;
			this.timerMultiClick.Tick += new System.EventHandler(this.timerMultiClick_Tick);
			// 
			// textBoxSN
			// 
			resources.ApplyResources(this.textBoxSN, "textBoxSN");
			this.textBoxSN.Name = "textBoxSN";
			this.textBoxSN.TextChanged += new System.EventHandler(this.textBoxSN_TextChanged);
			// 
			// labelDate
			// 
			this.labelDate.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelDate, "labelDate");
			this.labelDate.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.labelDate.Name = "labelDate";
            this.labelDate.TextChanged += new System.EventHandler(this.labelDate_TextChanged);
            // 
            // buttonInstall
            // 
            this.buttonInstall.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonInstall, "buttonInstall");
            this.buttonInstall.FlatAppearance.BorderSize = 0;
            this.buttonInstall.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.UseVisualStyleBackColor = false;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            this.buttonInstall.Enter += new System.EventHandler(this.buttonInstall_Enter);
            this.buttonInstall.Leave += new System.EventHandler(this.buttonInstall_Leave);
            // 
            // minButton
            // 
            this.minButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.minButton, "minButton");
            this.minButton.FlatAppearance.BorderSize = 0;
            this.minButton.Name = "minButton";
            this.minButton.TabStop = false;
            this.minButton.UseVisualStyleBackColor = false;
            this.minButton.Click += new System.EventHandler(this.buttonMin_Click);
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.FlatAppearance.BorderSize = 0;
            this.closeButton.Name = "closeButton";
            this.closeButton.TabStop = false;
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // FormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = global::TRCheck.Properties.Resources.UI;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.minButton);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.buttonSOP);
            this.Controls.Add(this.labelOS);
            this.Controls.Add(this.labelGPU);
            this.Controls.Add(this.labelCPU);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.textBoxSN);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.labelBIOS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
