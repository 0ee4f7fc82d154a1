using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	/// <summary>
	/// The account's e-mail and password.
	/// </summary>
	internal partial class LoginView : UserControl
	{
		public LoginView()
		{
			InitializeComponent();
		}
	}
}
