namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	partial class SelectDestinationServerView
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
			this.labelServers = new System.Windows.Forms.Label();
			this.listServers = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// labelServers
			// 
			this.labelServers.AutoSize = true;
			this.labelServers.Location = new System.Drawing.Point(3, 6);
			this.labelServers.Name = "labelServers";
			this.labelServers.TabIndex = 0;
			this.labelServers.Text = "Download the backup to the computer of this SQL Server:";
			// 
			// listServers
			// 
			this.listServers.Location = new System.Drawing.Point(3, 28);
			this.listServers.Name = "listServers";
			this.listServers.Size = new System.Drawing.Size(430, 160);
			this.listServers.TabIndex = 1;
			// 
			// SelectDestinationServerView
			// 
			this.Controls.Add(this.labelServers);
			this.Controls.Add(this.listServers);
			this.Name = "SelectDestinationServerView";
			this.Size = new System.Drawing.Size(450, 200);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelServers;
		private System.Windows.Forms.ListBox listServers;
	}
}
