using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// A wizard page that shows only a text.
	/// </summary>
	internal partial class SimpleTextPage : UserControl
	{
		public SimpleTextPage()
		{
			InitializeComponent();
		}

		public void UpdateView(string text)
		{
			labelText.Text = text;
		}
	}
}
