namespace TalreRix.GuiTool.Wizards.Views
{
	partial class SelectRevSourceTypeView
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
			this.radioLocalFile = new System.Windows.Forms.RadioButton();
			this.radioCloud = new System.Windows.Forms.RadioButton();
			this.radioFtp = new System.Windows.Forms.RadioButton();
			this.comboFtpServers = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// radioLocalFile
			// 
			this.radioLocalFile.AutoSize = true;
			this.radioLocalFile.Location = new System.Drawing.Point(10, 10);
			this.radioLocalFile.Name = "radioLocalFile";
			this.radioLocalFile.TabIndex = 0;
			this.radioLocalFile.Text = "A backup file";
			// 
			// radioCloud
			// 
			this.radioCloud.AutoSize = true;
			this.radioCloud.Enabled = false;
			this.radioCloud.Location = new System.Drawing.Point(10, 40);
			this.radioCloud.Name = "radioCloud";
			this.radioCloud.TabIndex = 1;
			this.radioCloud.Text = "The SQL Cloud Backup web storage";
			// 
			// radioFtp
			// 
			this.radioFtp.AutoSize = true;
			this.radioFtp.Enabled = false;
			this.radioFtp.Location = new System.Drawing.Point(10, 70);
			this.radioFtp.Name = "radioFtp";
			this.radioFtp.TabIndex = 2;
			this.radioFtp.Text = "An FTP server:";
			// 
			// comboFtpServers
			// 
			this.comboFtpServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFtpServers.Enabled = false;
			this.comboFtpServers.Location = new System.Drawing.Point(130, 68);
			this.comboFtpServers.Name = "comboFtpServers";
			this.comboFtpServers.Size = new System.Drawing.Size(250, 21);
			this.comboFtpServers.TabIndex = 3;
			// 
			// SelectRevSourceTypeView
			// 
			this.Controls.Add(this.radioLocalFile);
			this.Controls.Add(this.radioCloud);
			this.Controls.Add(this.radioFtp);
			this.Controls.Add(this.comboFtpServers);
			this.Name = "SelectRevSourceTypeView";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.RadioButton radioLocalFile;
		private System.Windows.Forms.RadioButton radioCloud;
		private System.Windows.Forms.RadioButton radioFtp;
		private System.Windows.Forms.ComboBox comboFtpServers;
	}
}
