using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
	/// <summary>
	/// The last step before a wizard acts: a summary of what it is about to do.
	/// </summary>
	internal partial class ConfirmStepControl : UserControl
	{
		public ConfirmStepControl()
		{
			InitializeComponent();
		}

		public void SetSummaryText(string text)
		{
			textSummary.Text = text;
		}
	}
}
