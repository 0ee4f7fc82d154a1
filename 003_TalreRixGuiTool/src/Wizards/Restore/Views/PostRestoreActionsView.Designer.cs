namespace TalreRix.GuiTool.Wizards.Restore.Views
{
	partial class PostRestoreActionsView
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
			this.checkCheckDb = new System.Windows.Forms.CheckBox();
			this.checkDropDb = new System.Windows.Forms.CheckBox();
			this.checkNotify = new System.Windows.Forms.CheckBox();
			this.checkSendEmail = new System.Windows.Forms.CheckBox();
			this.checkConfiguredEmails = new System.Windows.Forms.CheckBox();
			this.checkSpecifiedEmails = new System.Windows.Forms.CheckBox();
			this.textEmails = new System.Windows.Forms.TextBox();
			this.checkDeleteFile = new System.Windows.Forms.CheckBox();
			this.checkDeleteAnyway = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkCheckDb
			// 
			this.checkCheckDb.AutoSize = true;
			this.checkCheckDb.Location = new System.Drawing.Point(10, 10);
			this.checkCheckDb.Name = "checkCheckDb";
			this.checkCheckDb.TabIndex = 0;
			this.checkCheckDb.Text = "Run DBCC CHECKDB after restore";
			// 
			// checkDropDb
			// 
			this.checkDropDb.AutoSize = true;
			this.checkDropDb.Location = new System.Drawing.Point(10, 35);
			this.checkDropDb.Name = "checkDropDb";
			this.checkDropDb.TabIndex = 1;
			this.checkDropDb.Text = "Drop the database after the check";
			// 
			// checkNotify
			// 
			this.checkNotify.AutoSize = true;
			this.checkNotify.Location = new System.Drawing.Point(10, 60);
			this.checkNotify.Name = "checkNotify";
			this.checkNotify.TabIndex = 2;
			this.checkNotify.Text = "Show a notification when the task is completed";
			// 
			// checkSendEmail
			// 
			this.checkSendEmail.AutoSize = true;
			this.checkSendEmail.Location = new System.Drawing.Point(10, 85);
			this.checkSendEmail.Name = "checkSendEmail";
			this.checkSendEmail.TabIndex = 3;
			this.checkSendEmail.Text = "Send an e-mail notification";
			// 
			// checkConfiguredEmails
			// 
			this.checkConfiguredEmails.AutoSize = true;
			this.checkConfiguredEmails.Location = new System.Drawing.Point(30, 110);
			this.checkConfiguredEmails.Name = "checkConfiguredEmails";
			this.checkConfiguredEmails.TabIndex = 4;
			this.checkConfiguredEmails.Text = "to the addresses of the agent's notification settings";
			// 
			// checkSpecifiedEmails
			// 
			this.checkSpecifiedEmails.AutoSize = true;
			this.checkSpecifiedEmails.Location = new System.Drawing.Point(30, 135);
			this.checkSpecifiedEmails.Name = "checkSpecifiedEmails";
			this.checkSpecifiedEmails.TabIndex = 5;
			this.checkSpecifiedEmails.Text = "to these addresses (separated by ';'):";
			// 
			// textEmails
			// 
			this.textEmails.Location = new System.Drawing.Point(50, 158);
			this.textEmails.Name = "textEmails";
			this.textEmails.Size = new System.Drawing.Size(380, 20);
			this.textEmails.TabIndex = 6;
			// 
			// checkDeleteFile
			// 
			this.checkDeleteFile.AutoSize = true;
			this.checkDeleteFile.Location = new System.Drawing.Point(10, 190);
			this.checkDeleteFile.Name = "checkDeleteFile";
			this.checkDeleteFile.TabIndex = 7;
			this.checkDeleteFile.Text = "Delete the downloaded file after successful restore";
			// 
			// checkDeleteAnyway
			// 
			this.checkDeleteAnyway.AutoSize = true;
			this.checkDeleteAnyway.Location = new System.Drawing.Point(30, 215);
			this.checkDeleteAnyway.Name = "checkDeleteAnyway";
			this.checkDeleteAnyway.TabIndex = 8;
			this.checkDeleteAnyway.Text = "even if the restore fails";
			// 
			// PostRestoreActionsView
			// 
			this.Controls.Add(this.checkCheckDb);
			this.Controls.Add(this.checkDropDb);
			this.Controls.Add(this.checkNotify);
			this.Controls.Add(this.checkSendEmail);
			this.Controls.Add(this.checkConfiguredEmails);
			this.Controls.Add(this.checkSpecifiedEmails);
			this.Controls.Add(this.textEmails);
			this.Controls.Add(this.checkDeleteFile);
			this.Controls.Add(this.checkDeleteAnyway);
			this.Name = "PostRestoreActionsView";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox checkCheckDb;
		private System.Windows.Forms.CheckBox checkDropDb;
		private System.Windows.Forms.CheckBox checkNotify;
		private System.Windows.Forms.CheckBox checkSendEmail;
		private System.Windows.Forms.CheckBox checkConfiguredEmails;
		private System.Windows.Forms.CheckBox checkSpecifiedEmails;
		private System.Windows.Forms.TextBox textEmails;
		private System.Windows.Forms.CheckBox checkDeleteFile;
		private System.Windows.Forms.CheckBox checkDeleteAnyway;
	}
}
