namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Tells whether a tree selection is a server or a single database.
	/// </summary>
	public enum SelectedObjectType
	{
		Unknown		= 0,
		SqlServer	= 1,
		Database	= 2
	}
}
