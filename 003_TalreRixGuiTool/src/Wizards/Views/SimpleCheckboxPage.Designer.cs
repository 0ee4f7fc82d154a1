namespace TalreRix.GuiTool.Wizards.Views
{
	partial class SimpleCheckboxPage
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
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelText
			// 
			this.labelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelText.Location = new System.Drawing.Point(0, 0);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(450, 150);
			this.labelText.TabIndex = 0;
			// 
			// checkBox
			// 
			this.checkBox.AutoSize = true;
			this.checkBox.Location = new System.Drawing.Point(3, 160);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(200, 17);
			this.checkBox.TabIndex = 1;
			this.checkBox.UseVisualStyleBackColor = true;
			// 
			// SimpleCheckboxPage
			// 
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.labelText);
			this.Name = "SimpleCheckboxPage";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.CheckBox checkBox;
	}
}
