using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	/// <summary>
	/// The account's e-mail and password, and the link to restore the password (the e-mail
	/// alone where the password is being restored).
	/// </summary>
	internal partial class LoginView : UserControl
	{
		public LoginView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only the e-mail, for the password's restoring.
		/// </summary>
		public void ShowEmailOnly()
		{
			labelPassword.Visible = textPassword.Visible = linkRestorePassword.Visible = false;
		}
	}
}
