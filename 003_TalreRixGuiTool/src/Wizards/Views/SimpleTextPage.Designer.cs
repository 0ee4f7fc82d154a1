namespace TalreRix.GuiTool.Wizards.Views
{
	partial class SimpleTextPage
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
			this.labelText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelText
			// 
			this.labelText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelText.Location = new System.Drawing.Point(0, 0);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(450, 250);
			this.labelText.TabIndex = 0;
			// 
			// SimpleTextPage
			// 
			this.Controls.Add(this.labelText);
			this.Name = "SimpleTextPage";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label labelText;
	}
}
