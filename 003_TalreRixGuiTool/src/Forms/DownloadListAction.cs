/*
 * Actions offered for entries in the download list, numbered implicitly from 0.
 */
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
	public enum DownloadListAction
	{
		Pause,
		Cancel,
		Options,
		OpenFolder,
		DeleteFromList,
		Verify,
		Restore,
		TryAgain,
		Resume,
		Separator,
		ShowLog
	}
}
