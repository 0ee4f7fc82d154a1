/*
 * Dashboard tabs; a default-initialised value is Unknown, the member numbered zero.
 */
namespace TalreRix.GuiTool.Engine
{
	public enum DashboardTab
	{
		Unknown,
		Backup,
		Restore
	}
}
