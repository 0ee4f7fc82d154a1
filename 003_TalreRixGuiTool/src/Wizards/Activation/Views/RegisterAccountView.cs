using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	/// <summary>
	/// The new account's owner, e-mail, password (its strength told) and country.
	/// </summary>
	internal partial class RegisterAccountView : UserControl
	{
		public RegisterAccountView()
		{
			InitializeComponent();
		}
	}
}
