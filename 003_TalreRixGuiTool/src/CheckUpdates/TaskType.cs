/*
 * Update task kinds: download a new version, remote update, local update.
 */
namespace TalreRix.GuiTool.CheckUpdates
{
	internal enum TaskType
	{
		DownloadNewVersion	= 0,
		RemoteUpdate		= 1,
		LocalUpdate			= 2
	}
}
