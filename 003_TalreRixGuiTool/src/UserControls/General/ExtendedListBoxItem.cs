using System;

namespace TalreRix.GuiTool.UserControls.General
{
	/// <summary>
	/// A row of an ExtendedListBox. After the list is filled again the row that compares equal
	/// (CompareTo 0) to the one selected before stays selected; a row equals only itself unless
	/// its kind compares otherwise.
	/// </summary>
	public class ExtendedListBoxItem : IComparable
	{
		public virtual int CompareTo(object other)
		{
			return ReferenceEquals(this, other) ? 0 : 1;
		}

		public virtual int CompareTo(ExtendedListBoxItem other)
		{
			return CompareTo((object)other);
		}
	}
}
