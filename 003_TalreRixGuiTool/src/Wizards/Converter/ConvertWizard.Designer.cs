namespace TalreRix.GuiTool.Wizards.Converter
{
    partial class ConvertWizard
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelBody = new System.Windows.Forms.Panel();
            this.restoreFileControl = new TalreRix.GuiTool.UserControls.RestoreFileControl();
            this.panelTarget = new System.Windows.Forms.Panel();
            this.textFileName = new System.Windows.Forms.TextBox();
            this.labelFileName = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textTargetFolder = new System.Windows.Forms.TextBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.panelResult = new System.Windows.Forms.Panel();
            this.checkOpenFolder = new System.Windows.Forms.CheckBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelProgress = new System.Windows.Forms.Label();
            this.labelBottom = new System.Windows.Forms.Label();
            this.wizardHeader = new TalreRix.GuiTool.UserControls.WizardHeaderControl();
            this.waitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConvert = new System.Windows.Forms.Button();
            this.panelBody.SuspendLayout();
            this.panelTarget.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.panelResult.SuspendLayout();
            this.panelNavigation.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.restoreFileControl);
            this.panelBody.Controls.Add(this.panelTarget);
            this.panelBody.Controls.Add(this.panelProgress);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBody.Location = new System.Drawing.Point(0, 65);
            this.panelBody.Name = "panelBody";
            this.panelBody.Padding = new System.Windows.Forms.Padding(15);
            this.panelBody.Size = new System.Drawing.Size(684, 392);
            this.panelBody.TabIndex = 0;
            // 
            // restoreFileControl
            // 
            this.restoreFileControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.restoreFileControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.restoreFileControl.Location = new System.Drawing.Point(15, 135);
            this.restoreFileControl.MultiSelect = false;
            this.restoreFileControl.Name = "restoreFileControl";
            this.restoreFileControl.Size = new System.Drawing.Size(654, 142);
            this.restoreFileControl.TabIndex = 0;
            // 
            // panelTarget
            // 
            this.panelTarget.Controls.Add(this.textFileName);
            this.panelTarget.Controls.Add(this.labelFileName);
            this.panelTarget.Controls.Add(this.buttonBrowse);
            this.panelTarget.Controls.Add(this.textTargetFolder);
            this.panelTarget.Controls.Add(this.labelFolder);
            this.panelTarget.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelTarget.Location = new System.Drawing.Point(15, 277);
            this.panelTarget.Name = "panelTarget";
            this.panelTarget.Size = new System.Drawing.Size(654, 100);
            this.panelTarget.TabIndex = 4;
            this.panelTarget.Visible = false;
            // 
            // textFileName
            // 
            this.textFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFileName.Location = new System.Drawing.Point(3, 72);
            this.textFileName.Name = "textFileName";
            this.textFileName.Size = new System.Drawing.Size(618, 21);
            this.textFileName.TabIndex = 8;
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelFileName.Caption = "Output SQL Server native backup filename template:";
            this.labelFileName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFileName.Location = new System.Drawing.Point(3, 56);
            this.labelFileName.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(276, 16);
            this.labelFileName.TabIndex = 7;
            this.labelFileName.TabStop = false;
            this.labelFileName.Tooltip = null;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(627, 27);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // textTargetFolder
            // 
            this.textTargetFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTargetFolder.Location = new System.Drawing.Point(3, 29);
            this.textTargetFolder.Name = "textTargetFolder";
            this.textTargetFolder.Size = new System.Drawing.Size(618, 21);
            this.textTargetFolder.TabIndex = 5;
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(3, 13);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(76, 13);
            this.labelFolder.TabIndex = 4;
            this.labelFolder.Text = "Output folder:";
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.panelResult);
            this.panelProgress.Controls.Add(this.labelProgress);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProgress.Location = new System.Drawing.Point(15, 15);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(654, 120);
            this.panelProgress.TabIndex = 5;
            this.panelProgress.Visible = false;
            // 
            // panelResult
            // 
            this.panelResult.Controls.Add(this.checkOpenFolder);
            this.panelResult.Controls.Add(this.labelResult);
            this.panelResult.Controls.Add(this.progressBar);
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResult.Location = new System.Drawing.Point(0, 13);
            this.panelResult.Name = "panelResult";
            this.panelResult.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.panelResult.Size = new System.Drawing.Size(654, 107);
            this.panelResult.TabIndex = 2;
            // 
            // checkOpenFolder
            // 
            this.checkOpenFolder.AutoSize = true;
            this.checkOpenFolder.Location = new System.Drawing.Point(3, 84);
            this.checkOpenFolder.Name = "checkOpenFolder";
            this.checkOpenFolder.Size = new System.Drawing.Size(224, 17);
            this.checkOpenFolder.TabIndex = 4;
            this.checkOpenFolder.Text = "Open the output folder when I click Close";
            this.checkOpenFolder.UseVisualStyleBackColor = true;
            // 
            // labelResult
            // 
            this.labelResult.AutoSize = true;
            this.labelResult.Location = new System.Drawing.Point(0, 40);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(0, 13);
            this.labelResult.TabIndex = 3;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(0, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(654, 23);
            this.progressBar.TabIndex = 2;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelProgress.Location = new System.Drawing.Point(0, 0);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(86, 13);
            this.labelProgress.TabIndex = 0;
            this.labelProgress.Text = "Overall progress";
            // 
            // labelBottom
            // 
            this.labelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelBottom.Location = new System.Drawing.Point(-20, 0);
            this.labelBottom.Name = "labelBottom";
            this.labelBottom.Size = new System.Drawing.Size(727, 1);
            this.labelBottom.TabIndex = 4;
            this.labelBottom.Text = "label1";
            // 
            // wizardHeader
            // 
            this.wizardHeader.BackColor = System.Drawing.SystemColors.Window;
            this.wizardHeader.Description = "Convert to native SQL Server backup file";
            this.wizardHeader.DescriptionLocation = new System.Drawing.Point(45, 24);
            this.wizardHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizardHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.wizardHeader.Location = new System.Drawing.Point(0, 0);
            this.wizardHeader.MinimumSize = new System.Drawing.Size(0, 65);
            this.wizardHeader.Name = "wizardHeader";
            this.wizardHeader.Size = new System.Drawing.Size(684, 65);
            this.wizardHeader.TabIndex = 3;
            this.wizardHeader.Title = "Source";
            this.wizardHeader.TitleFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.wizardHeader.TitleFontForeColor = System.Drawing.SystemColors.ControlText;
            this.wizardHeader.TitleLocation = new System.Drawing.Point(30, 10);
            // 
            // panelNavigation
            // 
            this.panelNavigation.Controls.Add(this.labelBottom);
            this.panelNavigation.Controls.Add(this.buttonCancel);
            this.panelNavigation.Controls.Add(this.buttonConvert);
            this.panelNavigation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelNavigation.Location = new System.Drawing.Point(0, 451);
            this.panelNavigation.MinimumSize = new System.Drawing.Size(0, 55);
            this.panelNavigation.Name = "panelNavigation";
            this.panelNavigation.Size = new System.Drawing.Size(684, 55);
            this.panelNavigation.TabIndex = 5;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(594, 16);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonConvert
            // 
            this.buttonConvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConvert.Location = new System.Drawing.Point(513, 16);
            this.buttonConvert.Name = "buttonConvert";
            this.buttonConvert.Size = new System.Drawing.Size(75, 23);
            this.buttonConvert.TabIndex = 3;
            this.buttonConvert.Text = "Convert";
            this.buttonConvert.UseVisualStyleBackColor = true;
            // 
            // ConvertWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(684, 506);
            this.Controls.Add(this.panelNavigation);
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.wizardHeader);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Convert to native SQL Server backup file";
            this.panelBody.ResumeLayout(false);
            this.panelTarget.ResumeLayout(false);
            this.panelTarget.PerformLayout();
            this.panelProgress.ResumeLayout(false);
            this.panelProgress.PerformLayout();
            this.panelResult.ResumeLayout(false);
            this.panelResult.PerformLayout();
            this.panelNavigation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelBody;
        private TalreRix.GuiTool.UserControls.RestoreFileControl restoreFileControl;
        private TalreRix.GuiTool.UserControls.WaitingSplash waitingSplash;
        private System.Windows.Forms.Panel panelTarget;
        private System.Windows.Forms.Button buttonBrowse;
        public System.Windows.Forms.TextBox textTargetFolder;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.Label labelProgress;
        public System.Windows.Forms.TextBox textFileName;
        private TalreRix.GuiTool.UserControls.General.LabelInfo labelFileName;
        private TalreRix.GuiTool.UserControls.WizardHeaderControl wizardHeader;
        private System.Windows.Forms.Label labelBottom;
        private System.Windows.Forms.Panel panelResult;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.CheckBox checkOpenFolder;
        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonConvert;
    }
}
