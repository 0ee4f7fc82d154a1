using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// A wizard page with a text and one check box below it (a confirmation or a choice).
	/// </summary>
	internal partial class SimpleCheckboxPage : UserControl
	{
		/// <summary>
		/// Raised when the user checks or unchecks the box.
		/// </summary>
		public event EventHandler CheckboxChecked;

		public SimpleCheckboxPage()
		{
			InitializeComponent();
			checkBox.CheckedChanged += (s, e) =>
			{
				if (CheckboxChecked != null)
					CheckboxChecked(this, e);
			};
		}

		public bool CheckboxValue
		{
			get { return checkBox.Checked; }
		}

		public void UpdateView(string text, bool checkboxValue, string checkboxText)
		{
			labelText.Text = text;
			checkBox.Text = checkboxText;
			checkBox.Checked = checkboxValue;
		}
	}
}
