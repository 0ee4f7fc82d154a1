using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	/// <summary>
	/// A wizard page that asks one question with two answers; the model sets the texts.
	/// </summary>
	internal partial class ChoiceView : UserControl
	{
		public ChoiceView()
		{
			InitializeComponent();
		}
	}
}
