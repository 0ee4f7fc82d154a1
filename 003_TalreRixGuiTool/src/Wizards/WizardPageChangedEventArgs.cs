namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// Carries both indexes so handlers can tell the direction of a page move.
	/// </summary>
	public class WizardPageChangedEventArgs
	{
		/// <summary>
		/// Returns page index number of the current page.
		/// </summary>
		public int PageIndex { get; set; }

		/// <summary>
		/// Returns page index number of the previous page.
		/// </summary>
		public int PreviousPageIndex { get; set; }


	}
}
