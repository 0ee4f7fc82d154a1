namespace TalreRix.GuiTool.Wizards.Converter.Views
{
	partial class ConfigureView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.restoreFileControl = new TalreRix.GuiTool.UserControls.RestoreFileControl();
			this.panelTarget = new System.Windows.Forms.Panel();
			this.labelFolder = new System.Windows.Forms.Label();
			this.textTargetFolder = new System.Windows.Forms.TextBox();
			this.labelFileName = new System.Windows.Forms.Label();
			this.textFileName = new System.Windows.Forms.TextBox();
			this.panelTarget.SuspendLayout();
			this.SuspendLayout();
			// 
			// restoreFileControl
			// 
			this.restoreFileControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.restoreFileControl.MultiSelect = true;
			this.restoreFileControl.Name = "restoreFileControl";
			this.restoreFileControl.TabIndex = 0;
			// 
			// panelTarget
			// 
			this.panelTarget.Controls.Add(this.labelFolder);
			this.panelTarget.Controls.Add(this.textTargetFolder);
			this.panelTarget.Controls.Add(this.labelFileName);
			this.panelTarget.Controls.Add(this.textFileName);
			this.panelTarget.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelTarget.Name = "panelTarget";
			this.panelTarget.Size = new System.Drawing.Size(600, 90);
			this.panelTarget.TabIndex = 1;
			// 
			// labelFolder
			// 
			this.labelFolder.AutoSize = true;
			this.labelFolder.Location = new System.Drawing.Point(3, 5);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Text = "Output folder:";
			// 
			// textTargetFolder
			// 
			this.textTargetFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textTargetFolder.Location = new System.Drawing.Point(3, 22);
			this.textTargetFolder.Name = "textTargetFolder";
			this.textTargetFolder.Size = new System.Drawing.Size(594, 21);
			this.textTargetFolder.TabIndex = 0;
			// 
			// labelFileName
			// 
			this.labelFileName.AutoSize = true;
			this.labelFileName.Location = new System.Drawing.Point(3, 48);
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Text = "Output SQL Server native backup filename template:";
			// 
			// textFileName
			// 
			this.textFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textFileName.Location = new System.Drawing.Point(3, 65);
			this.textFileName.Name = "textFileName";
			this.textFileName.Size = new System.Drawing.Size(594, 21);
			this.textFileName.TabIndex = 1;
			// 
			// ConfigureView
			// 
			this.Controls.Add(this.restoreFileControl);
			this.Controls.Add(this.panelTarget);
			this.Name = "ConfigureView";
			this.Size = new System.Drawing.Size(600, 330);
			this.panelTarget.ResumeLayout(false);
			this.panelTarget.PerformLayout();
			this.ResumeLayout(false);
		}

		private TalreRix.GuiTool.UserControls.RestoreFileControl restoreFileControl;
		private System.Windows.Forms.Panel panelTarget;
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TextBox textTargetFolder;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.TextBox textFileName;
	}
}
