namespace TalreRix.GuiTool.Engine 
{
	/// <summary>
	/// Indicate action that console suggests for spset update
	/// </summary>
	public enum SpSetUpdateVariant
	{
		/// <summary>
		/// No action required or required,but user forbids
		/// </summary>
		NoAction = 0,
		/// <summary>
		/// Suggest to update dbo.SpSet
		/// </summary>
		SuggestUpdateSpSet = 1,
		/// <summary>
		/// Need update dbo.SpSet
		/// </summary>
		NeedUpdateSpSet = 2,
		/// <summary>
		/// Spset procedure is outdated so console need updated to work with it
		/// </summary>
		NeedUpdateConsole = 3
	}
}
