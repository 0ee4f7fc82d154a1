namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Tells whether a tree selection is a server or a single database.
	/// </summary>
	public enum SelectedObjectType
	{
		Unknown		= 0,
		None		= Unknown,
		SqlServer	= 1,
		Database	= 2,
		/// <summary>
		/// All servers at once: no single server is selected.
		/// </summary>
		All			= 3
	}
}
