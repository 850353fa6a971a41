namespace DriversSetup
{
    partial class FormMain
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
            this.labelModel = new System.Windows.Forms.Label();
            this.labelCPU = new System.Windows.Forms.Label();
            this.labelGPU = new System.Windows.Forms.Label();
            this.labelOS = new System.Windows.Forms.Label();
            this.labelBIOS = new System.Windows.Forms.Label();
            this.listViewDrivers = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.progressBar = new DriversSetup.CustomProgressBar();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelModel
            // 
            this.labelModel.Location = new System.Drawing.Point(20, 15);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new System.Drawing.Size(560, 20);
            this.labelModel.TabIndex = 0;
            // 
            // labelCPU
            // 
            this.labelCPU.Location = new System.Drawing.Point(20, 38);
            this.labelCPU.Name = "labelCPU";
            this.labelCPU.Size = new System.Drawing.Size(560, 20);
            this.labelCPU.TabIndex = 1;
            // 
            // labelGPU
            // 
            this.labelGPU.Location = new System.Drawing.Point(20, 61);
            this.labelGPU.Name = "labelGPU";
            this.labelGPU.Size = new System.Drawing.Size(560, 20);
            this.labelGPU.TabIndex = 2;
            // 
            // labelOS
            // 
            this.labelOS.Location = new System.Drawing.Point(20, 84);
            this.labelOS.Name = "labelOS";
            this.labelOS.Size = new System.Drawing.Size(560, 20);
            this.labelOS.TabIndex = 3;
            // 
            // labelBIOS
            // 
            this.labelBIOS.Location = new System.Drawing.Point(20, 107);
            this.labelBIOS.Name = "labelBIOS";
            this.labelBIOS.Size = new System.Drawing.Size(560, 20);
            this.labelBIOS.TabIndex = 4;
            // 
            // listViewDrivers
            // 
            this.listViewDrivers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnStatus});
            this.listViewDrivers.FullRowSelect = true;
            this.listViewDrivers.Location = new System.Drawing.Point(20, 135);
            this.listViewDrivers.Name = "listViewDrivers";
            this.listViewDrivers.Size = new System.Drawing.Size(560, 150);
            this.listViewDrivers.TabIndex = 5;
            this.listViewDrivers.View = System.Windows.Forms.View.Details;
            // 
            // columnName
            // 
            this.columnName.Text = "Driver";
            this.columnName.Width = 380;
            // 
            // columnStatus
            // 
            this.columnStatus.Text = "Status";
            this.columnStatus.Width = 160;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(20, 300);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(420, 24);
            this.progressBar.TabIndex = 6;
            // 
            // buttonInstall
            // 
            this.buttonInstall.Enabled = false;
            this.buttonInstall.Location = new System.Drawing.Point(460, 297);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(120, 30);
            this.buttonInstall.TabIndex = 7;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 345);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.labelCPU);
            this.Controls.Add(this.labelGPU);
            this.Controls.Add(this.labelOS);
            this.Controls.Add(this.labelBIOS);
            this.Controls.Add(this.listViewDrivers);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonInstall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DALRAVIA Driver Setup";
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label labelCPU;
        private System.Windows.Forms.Label labelGPU;
        private System.Windows.Forms.Label labelOS;
        private System.Windows.Forms.Label labelBIOS;
        private System.Windows.Forms.ListView listViewDrivers;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private CustomProgressBar progressBar;
        private System.Windows.Forms.Button buttonInstall;
    }
}
