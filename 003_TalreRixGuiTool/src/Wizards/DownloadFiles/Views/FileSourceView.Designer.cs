namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    partial class FileSourceView
    {
        private System.Windows.Forms.Label labelSource;
        private System.Windows.Forms.ComboBox comboSources;
        private TalreRix.GuiTool.UserControls.General.DownloadFileSystemTreeControl fsTree;
        private System.Windows.Forms.Panel panelVersion;
        private System.Windows.Forms.RadioButton radioLatest;
        private System.Windows.Forms.RadioButton radioPointInTime;
        private System.Windows.Forms.DateTimePicker datePointInTime;
        private System.Windows.Forms.Panel panelTop;

        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelSource = new System.Windows.Forms.Label();
            this.comboSources = new System.Windows.Forms.ComboBox();
            this.fsTree = new TalreRix.GuiTool.UserControls.General.DownloadFileSystemTreeControl();
            this.panelVersion = new System.Windows.Forms.Panel();
            this.radioLatest = new System.Windows.Forms.RadioButton();
            this.radioPointInTime = new System.Windows.Forms.RadioButton();
            this.datePointInTime = new System.Windows.Forms.DateTimePicker();
            this.panelTop.SuspendLayout();
            this.panelVersion.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.comboSources);
            this.panelTop.Controls.Add(this.labelSource);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(464, 32);
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Location = new System.Drawing.Point(3, 8);
            this.labelSource.Name = "labelSource";
            this.labelSource.Text = "Files of";
            // 
            // comboSources
            // 
            this.comboSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSources.Location = new System.Drawing.Point(60, 4);
            this.comboSources.Name = "comboSources";
            this.comboSources.Size = new System.Drawing.Size(250, 21);
            this.comboSources.TabIndex = 1;
            // 
            // fsTree
            // 
            this.fsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fsTree.Name = "fsTree";
            this.fsTree.TabIndex = 2;
            // 
            // panelVersion
            // 
            this.panelVersion.Controls.Add(this.datePointInTime);
            this.panelVersion.Controls.Add(this.radioPointInTime);
            this.panelVersion.Controls.Add(this.radioLatest);
            this.panelVersion.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelVersion.Name = "panelVersion";
            this.panelVersion.Size = new System.Drawing.Size(464, 56);
            // 
            // radioLatest
            // 
            this.radioLatest.AutoSize = true;
            this.radioLatest.Checked = true;
            this.radioLatest.Location = new System.Drawing.Point(3, 6);
            this.radioLatest.Name = "radioLatest";
            this.radioLatest.TabIndex = 3;
            this.radioLatest.TabStop = true;
            this.radioLatest.Text = "&Latest version";
            // 
            // radioPointInTime
            // 
            this.radioPointInTime.AutoSize = true;
            this.radioPointInTime.Location = new System.Drawing.Point(3, 30);
            this.radioPointInTime.Name = "radioPointInTime";
            this.radioPointInTime.TabIndex = 4;
            this.radioPointInTime.Text = "Version &at";
            // 
            // datePointInTime
            // 
            this.datePointInTime.CustomFormat = "yyyy-MM-dd HH:mm";
            this.datePointInTime.Enabled = false;
            this.datePointInTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.datePointInTime.Location = new System.Drawing.Point(110, 28);
            this.datePointInTime.Name = "datePointInTime";
            this.datePointInTime.Size = new System.Drawing.Size(160, 21);
            this.datePointInTime.TabIndex = 5;
            // 
            // FileSourceView
            // 
            this.Controls.Add(this.fsTree);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelVersion);
            this.Name = "FileSourceView";
            this.Size = new System.Drawing.Size(464, 280);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelVersion.ResumeLayout(false);
            this.panelVersion.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
