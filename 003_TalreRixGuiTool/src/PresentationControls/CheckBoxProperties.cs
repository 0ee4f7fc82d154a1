using System.Drawing;

namespace PresentationControls
{
	/// <summary>
	/// How the check boxes of a CheckBoxComboBox look.
	/// </summary>
	public class CheckBoxProperties
	{
		public Color ForeColor { get; set; }
	}
}
