using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> Which items of the selected cells are drawn highlighted besides the text. </summary>
	[Flags]
	public enum iGHighlightSelCellItems
	{
		None = 0,
		Image = 1,
		CheckBox = 2
	}
}
