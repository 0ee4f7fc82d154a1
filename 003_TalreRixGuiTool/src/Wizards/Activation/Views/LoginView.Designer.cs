namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	partial class LoginView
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
			this.labelEmail = new System.Windows.Forms.Label();
			this.textEmail = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.linkRestorePassword = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// labelEmail
			// 
			this.labelEmail.Location = new System.Drawing.Point(0, 3);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(100, 20);
			this.labelEmail.TabIndex = 0;
			this.labelEmail.Text = "E-mail:";
			// 
			// textEmail
			// 
			this.textEmail.Location = new System.Drawing.Point(110, 0);
			this.textEmail.Name = "textEmail";
			this.textEmail.Size = new System.Drawing.Size(250, 20);
			this.textEmail.TabIndex = 1;
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(0, 33);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(100, 20);
			this.labelPassword.TabIndex = 2;
			this.labelPassword.Text = "Password:";
			// 
			// textPassword
			// 
			this.textPassword.Location = new System.Drawing.Point(110, 30);
			this.textPassword.Name = "textPassword";
			this.textPassword.Size = new System.Drawing.Size(250, 20);
			this.textPassword.TabIndex = 3;
			this.textPassword.UseSystemPasswordChar = true;
			// 
			// linkRestorePassword
			// 
			this.linkRestorePassword.Location = new System.Drawing.Point(110, 60);
			this.linkRestorePassword.Name = "linkRestorePassword";
			this.linkRestorePassword.Size = new System.Drawing.Size(250, 20);
			this.linkRestorePassword.TabIndex = 4;
			this.linkRestorePassword.TabStop = true;
			this.linkRestorePassword.Text = "Forgot your password?";
			// 
			// LoginView
			// 
			this.Controls.Add(this.labelEmail);
			this.Controls.Add(this.textEmail);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textPassword);
			this.Controls.Add(this.linkRestorePassword);
			this.Name = "LoginView";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal System.Windows.Forms.Label labelEmail;
		internal System.Windows.Forms.TextBox textEmail;
		internal System.Windows.Forms.Label labelPassword;
		internal System.Windows.Forms.TextBox textPassword;
		internal System.Windows.Forms.LinkLabel linkRestorePassword;
	}
}
