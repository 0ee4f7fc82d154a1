/*
 * Edits the login the backups use: Windows authentication or a SQL Server login with a password.
 * Each control writes to the shared ScheduleWizardData through its event handler as soon as it
 * changes. UpdateView only loads values into the controls and has no Apply step.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	/// <summary>
	/// The login the agent backs up with: its service account, or a SQL Server login.
	/// </summary>
	internal class CredentialsPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private RadioButton radioWindows;
		private RadioButton radioSql;
		private Label labelLogin;
		private TextBox textLogin;
		private Label labelPassword;
		private TextBox textPassword;

		private void InitializeComponent()
		{
			this.radioWindows = new System.Windows.Forms.RadioButton();
			this.radioSql = new System.Windows.Forms.RadioButton();
			this.labelLogin = new System.Windows.Forms.Label();
			this.textLogin = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// radioWindows
			//
			this.radioWindows.AutoSize = true;
			this.radioWindows.Location = new System.Drawing.Point(3, 3);
			this.radioWindows.Name = "radioWindows";
			this.radioWindows.TabIndex = 0;
			this.radioWindows.Text = "&Windows authentication (the agent's service account)";
			//
			// radioSql
			//
			this.radioSql.AutoSize = true;
			this.radioSql.Location = new System.Drawing.Point(3, 26);
			this.radioSql.Name = "radioSql";
			this.radioSql.TabIndex = 1;
			this.radioSql.Text = "&SQL Server authentication";
			//
			// labelLogin
			//
			this.labelLogin.AutoSize = true;
			this.labelLogin.Location = new System.Drawing.Point(22, 55);
			this.labelLogin.Name = "labelLogin";
			this.labelLogin.Text = "&Login";
			//
			// textLogin
			//
			this.textLogin.Location = new System.Drawing.Point(100, 52);
			this.textLogin.Name = "textLogin";
			this.textLogin.Size = new System.Drawing.Size(210, 21);
			this.textLogin.TabIndex = 3;
			//
			// labelPassword
			//
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(22, 82);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Text = "&Password";
			//
			// textPassword
			//
			this.textPassword.Location = new System.Drawing.Point(100, 79);
			this.textPassword.Name = "textPassword";
			this.textPassword.Size = new System.Drawing.Size(210, 21);
			this.textPassword.TabIndex = 5;
			this.textPassword.UseSystemPasswordChar = true;
			//
			// CredentialsPageView
			//
			this.Controls.Add(this.radioWindows);
			this.Controls.Add(this.radioSql);
			this.Controls.Add(this.labelLogin);
			this.Controls.Add(this.textLogin);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textPassword);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "CredentialsPageView";
			this.Size = new System.Drawing.Size(470, 306);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public CredentialsPageView(ScheduleWizardData data)
		{
			// InitializeComponent runs first so that the controls exist before handlers are
			// attached to them.
			InitializeComponent();
			_Data = data;
			radioSql.CheckedChanged += (s, e) =>
			{
				_Data.WinAuth = !radioSql.Checked;
				// The login and password boxes, with their labels, are enabled only for SQL Server
				// authentication.
				labelLogin.Enabled = textLogin.Enabled = labelPassword.Enabled = textPassword.Enabled = radioSql.Checked;
			};
			textLogin.TextChanged += (s, e) => _Data.BackupLogin = textLogin.Text.Trim();
			// The password is stored exactly as typed, while the login is trimmed.
			textPassword.TextChanged += (s, e) => _Data.BackupPwd = textPassword.Text;
		}

		public void UpdateView()
		{
			// Setting the text fires TextChanged, which writes the value back to the data; a login
			// with surrounding spaces is stored trimmed.
			textLogin.Text = _Data.BackupLogin;
			textPassword.Text = _Data.BackupPwd;
			radioWindows.Checked = _Data.WinAuth;
			radioSql.Checked = !_Data.WinAuth;
		}
	}
}
