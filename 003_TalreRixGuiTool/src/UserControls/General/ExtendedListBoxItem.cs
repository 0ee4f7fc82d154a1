using System;

namespace TalreRix.GuiTool.UserControls.General
{
	/// <summary>
	/// A row of an ExtendedListBox. After the list is filled again the row that compares equal
	/// to the one selected before stays selected; a row equals only itself.
	/// </summary>
	public class ExtendedListBoxItem : IComparable
	{
		public virtual int CompareTo(object other)
		{
			return ReferenceEquals(this, other) ? 0 : 1;
		}
	}
}
