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
			this.checkRestore = new System.Windows.Forms.CheckBox();
			this.buttonRestoreOptions = new System.Windows.Forms.Button();
			this.checkCheckDb = new System.Windows.Forms.CheckBox();
			this.checkDropDb = new System.Windows.Forms.CheckBox();
			this.checkDeleteFile = new System.Windows.Forms.CheckBox();
			this.checkDeleteAnyway = new System.Windows.Forms.CheckBox();
			this.checkConfiguredEmails = new System.Windows.Forms.CheckBox();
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
			// checkRestore
			// 
			this.checkRestore.AutoSize = true;
			this.checkRestore.Location = new System.Drawing.Point(3, 60);
			this.checkRestore.Name = "checkRestore";
			this.checkRestore.TabIndex = 3;
			this.checkRestore.Text = "Restore the downloaded backup";
			this.checkRestore.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// buttonRestoreOptions
			// 
			this.buttonRestoreOptions.Location = new System.Drawing.Point(250, 56);
			this.buttonRestoreOptions.Name = "buttonRestoreOptions";
			this.buttonRestoreOptions.Size = new System.Drawing.Size(120, 23);
			this.buttonRestoreOptions.TabIndex = 4;
			this.buttonRestoreOptions.Text = "Restore Options...";
			this.buttonRestoreOptions.Click += new System.EventHandler(this.buttonRestoreOptions_Click);
			// 
			// checkCheckDb
			// 
			this.checkCheckDb.AutoSize = true;
			this.checkCheckDb.Location = new System.Drawing.Point(20, 84);
			this.checkCheckDb.Name = "checkCheckDb";
			this.checkCheckDb.TabIndex = 5;
			this.checkCheckDb.Text = "Run DBCC CHECKDB after restore";
			this.checkCheckDb.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// checkDropDb
			// 
			this.checkDropDb.AutoSize = true;
			this.checkDropDb.Location = new System.Drawing.Point(20, 106);
			this.checkDropDb.Name = "checkDropDb";
			this.checkDropDb.TabIndex = 6;
			this.checkDropDb.Text = "Drop the database after the check";
			this.checkDropDb.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// checkDeleteFile
			// 
			this.checkDeleteFile.AutoSize = true;
			this.checkDeleteFile.Location = new System.Drawing.Point(20, 128);
			this.checkDeleteFile.Name = "checkDeleteFile";
			this.checkDeleteFile.TabIndex = 7;
			this.checkDeleteFile.Text = "Delete the downloaded file after successful restore";
			this.checkDeleteFile.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// checkDeleteAnyway
			// 
			this.checkDeleteAnyway.AutoSize = true;
			this.checkDeleteAnyway.Location = new System.Drawing.Point(38, 150);
			this.checkDeleteAnyway.Name = "checkDeleteAnyway";
			this.checkDeleteAnyway.TabIndex = 8;
			this.checkDeleteAnyway.Text = "even if the restore fails";
			this.checkDeleteAnyway.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// checkConfiguredEmails
			// 
			this.checkConfiguredEmails.AutoSize = true;
			this.checkConfiguredEmails.Location = new System.Drawing.Point(3, 180);
			this.checkConfiguredEmails.Name = "checkConfiguredEmails";
			this.checkConfiguredEmails.TabIndex = 9;
			this.checkConfiguredEmails.Text = "Send an e-mail to the addresses of the agent's notification settings";
			this.checkConfiguredEmails.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// checkEmail
			// 
			this.checkEmail.AutoSize = true;
			this.checkEmail.Location = new System.Drawing.Point(3, 204);
			this.checkEmail.Name = "checkEmail";
			this.checkEmail.TabIndex = 10;
			this.checkEmail.Text = "Send an e-mail to (separate addresses with ';'):";
			this.checkEmail.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// textEmails
			// 
			this.textEmails.Location = new System.Drawing.Point(20, 228);
			this.textEmails.Name = "textEmails";
			this.textEmails.Size = new System.Drawing.Size(400, 20);
			this.textEmails.TabIndex = 11;
			this.textEmails.TextChanged += new System.EventHandler(this.Changed);
			// 
			// checkNotify
			// 
			this.checkNotify.AutoSize = true;
			this.checkNotify.Location = new System.Drawing.Point(3, 260);
			this.checkNotify.Name = "checkNotify";
			this.checkNotify.TabIndex = 12;
			this.checkNotify.Text = "Show a message when the task is completed";
			this.checkNotify.CheckedChanged += new System.EventHandler(this.Changed);
			// 
			// PostActionsView
			// 
			this.Controls.Add(this.checkVerify);
			this.Controls.Add(this.labelPassphrase);
			this.Controls.Add(this.textPassphrase);
			this.Controls.Add(this.checkRestore);
			this.Controls.Add(this.buttonRestoreOptions);
			this.Controls.Add(this.checkCheckDb);
			this.Controls.Add(this.checkDropDb);
			this.Controls.Add(this.checkDeleteFile);
			this.Controls.Add(this.checkDeleteAnyway);
			this.Controls.Add(this.checkConfiguredEmails);
			this.Controls.Add(this.checkEmail);
			this.Controls.Add(this.textEmails);
			this.Controls.Add(this.checkNotify);
			this.Name = "PostActionsView";
			this.Size = new System.Drawing.Size(450, 285);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox checkVerify;
		private System.Windows.Forms.Label labelPassphrase;
		private System.Windows.Forms.TextBox textPassphrase;
		private System.Windows.Forms.CheckBox checkRestore;
		private System.Windows.Forms.Button buttonRestoreOptions;
		private System.Windows.Forms.CheckBox checkCheckDb;
		private System.Windows.Forms.CheckBox checkDropDb;
		private System.Windows.Forms.CheckBox checkDeleteFile;
		private System.Windows.Forms.CheckBox checkDeleteAnyway;
		private System.Windows.Forms.CheckBox checkConfiguredEmails;
		private System.Windows.Forms.CheckBox checkEmail;
		private System.Windows.Forms.TextBox textEmails;
		private System.Windows.Forms.CheckBox checkNotify;
	}
}
