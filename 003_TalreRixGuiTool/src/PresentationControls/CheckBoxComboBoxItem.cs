using System.Windows.Forms;

namespace PresentationControls
{
	/// <summary>
	/// The check box of one item of a CheckBoxComboBox; ComboBoxItem is that item.
	/// </summary>
	public class CheckBoxComboBoxItem : CheckBox
	{
		public object ComboBoxItem { get; private set; }

		public CheckBoxComboBoxItem(object comboBoxItem)
		{
			ComboBoxItem = comboBoxItem;
			Text = comboBoxItem == null ? string.Empty : comboBoxItem.ToString();
			AutoSize = true;
		}
	}
}
