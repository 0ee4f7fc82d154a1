/*
 * Runs a speed test against one cloud storage entry, returning a string.
 */
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms
{
	internal interface ISpeedTestWrapper
	{
		string RunSpeedTest(CloudStorageInfo storage);
	}
}
