namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	partial class DestinationView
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
			this.labelFolder = new System.Windows.Forms.Label();
			this.textFolder = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelFolder
			// 
			this.labelFolder.AutoSize = true;
			this.labelFolder.Location = new System.Drawing.Point(3, 6);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.TabIndex = 0;
			this.labelFolder.Text = "Save the backup in the folder:";
			// 
			// textFolder
			// 
			this.textFolder.Location = new System.Drawing.Point(3, 28);
			this.textFolder.Name = "textFolder";
			this.textFolder.Size = new System.Drawing.Size(430, 20);
			this.textFolder.TabIndex = 1;
			// 
			// DestinationView
			// 
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.textFolder);
			this.Name = "DestinationView";
			this.Size = new System.Drawing.Size(450, 60);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TextBox textFolder;
	}
}
