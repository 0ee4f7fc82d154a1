namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	partial class PostActionsView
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
			this.checkVerify = new System.Windows.Forms.CheckBox();
			this.labelPassphrase = new System.Windows.Forms.Label();
			this.textPassphrase = new System.Windows.Forms.TextBox();
			this.checkEmail = new System.Windows.Forms.CheckBox();
			this.textEmails = new System.Windows.Forms.TextBox();
			this.checkNotify = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkVerify
			// 
			this.checkVerify.AutoSize = true;
			this.checkVerify.Location = new System.Drawing.Point(3, 3);
			this.checkVerify.Name = "checkVerify";
			this.checkVerify.TabIndex = 0;
			this.checkVerify.Text = "Verify the downloaded backup";
			this.checkVerify.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// labelPassphrase
			// 
			this.labelPassphrase.AutoSize = true;
			this.labelPassphrase.Location = new System.Drawing.Point(20, 32);
			this.labelPassphrase.Name = "labelPassphrase";
			this.labelPassphrase.TabIndex = 1;
			this.labelPassphrase.Text = "Passphrase:";
			// 
			// textPassphrase
			// 
			this.textPassphrase.Location = new System.Drawing.Point(110, 29);
			this.textPassphrase.Name = "textPassphrase";
			this.textPassphrase.Size = new System.Drawing.Size(220, 20);
			this.textPassphrase.TabIndex = 2;
			this.textPassphrase.UseSystemPasswordChar = true;
			this.textPassphrase.TextChanged += new System.EventHandler(this.Changed);
			// 
			// checkEmail
			// 
			this.checkEmail.AutoSize = true;
			this.checkEmail.Location = new System.Drawing.Point(3, 64);
			this.checkEmail.Name = "checkEmail";
			this.checkEmail.TabIndex = 3;
			this.checkEmail.Text = "Send an e-mail to (separate addresses with ';'):";
			this.checkEmail.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// textEmails
			// 
			this.textEmails.Location = new System.Drawing.Point(20, 88);
			this.textEmails.Name = "textEmails";
			this.textEmails.Size = new System.Drawing.Size(400, 20);
			this.textEmails.TabIndex = 4;
			this.textEmails.TextChanged += new System.EventHandler(this.Changed);
			// 
			// checkNotify
			// 
			this.checkNotify.AutoSize = true;
			this.checkNotify.Location = new System.Drawing.Point(3, 120);
			this.checkNotify.Name = "checkNotify";
			this.checkNotify.TabIndex = 5;
			this.checkNotify.Text = "Show a message when the task is completed";
			this.checkNotify.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// PostActionsView
			// 
			this.Controls.Add(this.checkVerify);
			this.Controls.Add(this.labelPassphrase);
			this.Controls.Add(this.textPassphrase);
			this.Controls.Add(this.checkEmail);
			this.Controls.Add(this.textEmails);
			this.Controls.Add(this.checkNotify);
			this.Name = "PostActionsView";
			this.Size = new System.Drawing.Size(450, 150);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox checkVerify;
		private System.Windows.Forms.Label labelPassphrase;
		private System.Windows.Forms.TextBox textPassphrase;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.TextBox textEmails;
		private System.Windows.Forms.CheckBox checkNotify;
	}
}
