namespace TalreRix.GuiTool.UserControls.General
{
	/// <summary>
	/// An item of ExtendedListBox; equal items (CompareTo 0) keep the selection across a refill.
	/// </summary>
	public abstract class ExtendedListBoxItem
	{
		public abstract int CompareTo(ExtendedListBoxItem other);
	}
}
