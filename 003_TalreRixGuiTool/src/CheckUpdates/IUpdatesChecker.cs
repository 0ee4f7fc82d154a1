/*
 * Asks, through an agent, whether a version string has an update.
 */
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.CheckUpdates
{
	public interface IUpdatesChecker
	{
		CloudBLL.BLL.CheckUpdateResponse CheckForVersion(AgentWrapper agent, string version);
	}
}
