/*
 * Update task steps numbered 0, 1, 2, 4; value 3 has no name.
 */
namespace TalreRix.GuiTool.CheckUpdates
{
	internal enum TaskAction
	{
		DownloadInstaller	= 0,
		ExtractInstaller	= 1,
		UploadInstaller		= 2,
		InstallUpdate		= 4,
	}
}
