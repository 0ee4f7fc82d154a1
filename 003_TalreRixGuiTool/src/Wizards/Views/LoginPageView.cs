using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// The SQL Cloud Backup account's login and password (the login page of the download and
	/// restore wizards), kept in the wizard's data as they are typed.
	/// </summary>
	public class LoginPageView : UserControl
	{
		public LoginPageView(BaseDownloadRestoreWizardData data)
		{
			var textLogin = AddField("Login:", 0, data.UmsCredentials_Login);
			var textPassword = AddField("Password:", 1, data.UmsCredentials_Password);
			textPassword.UseSystemPasswordChar = true;
			textLogin.TextChanged += (s, e) => data.UmsCredentials_Login = textLogin.Text.Trim();
			textPassword.TextChanged += (s, e) => data.UmsCredentials_Password = textPassword.Text;
			Size = new Size(450, 80);
		}

		private TextBox AddField(string label, int row, string value)
		{
			Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(3, 9 + row * 30) });
			var text = new TextBox { Location = new Point(100, 6 + row * 30), Size = new Size(250, 20), Text = value ?? string.Empty };
			Controls.Add(text);
			return text;
		}
	}
}
