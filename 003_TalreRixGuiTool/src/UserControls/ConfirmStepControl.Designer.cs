namespace TalreRix.GuiTool.UserControls
{
	partial class ConfirmStepControl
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
			this.labelSummary = new System.Windows.Forms.Label();
			this.textSummary = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelSummary
			// 
			this.labelSummary.AutoSize = true;
			this.labelSummary.Location = new System.Drawing.Point(0, 0);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(200, 13);
			this.labelSummary.TabIndex = 0;
			this.labelSummary.Text = "Please check the settings:";
			// 
			// textSummary
			// 
			this.textSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textSummary.Location = new System.Drawing.Point(0, 20);
			this.textSummary.Multiline = true;
			this.textSummary.Name = "textSummary";
			this.textSummary.ReadOnly = true;
			this.textSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textSummary.Size = new System.Drawing.Size(450, 230);
			this.textSummary.TabIndex = 1;
			// 
			// ConfirmStepControl
			// 
			this.Controls.Add(this.textSummary);
			this.Controls.Add(this.labelSummary);
			this.Name = "ConfirmStepControl";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelSummary;
		public System.Windows.Forms.TextBox textSummary;
	}
}
