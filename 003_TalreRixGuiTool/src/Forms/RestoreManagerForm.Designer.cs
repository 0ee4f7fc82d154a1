namespace TalreRix.GuiTool.Forms
{
	partial class RestoreManagerForm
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
			this.listTasks = new TalreRix.GuiTool.Forms.DownloadListBox();
			this.SuspendLayout();
			// 
			// listTasks
			// 
			this.listTasks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listTasks.Name = "listTasks";
			this.listTasks.TabIndex = 0;
			// 
			// RestoreManagerForm
			// 
			this.ClientSize = new System.Drawing.Size(520, 400);
			this.Controls.Add(this.listTasks);
			this.Name = "RestoreManagerForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Restore Manager";
			this.ResumeLayout(false);
		}

		private TalreRix.GuiTool.Forms.DownloadListBox listTasks;
	}
}
