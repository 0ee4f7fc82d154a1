using System.IO;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Default folders of the agent's computer.
	/// </summary>
	public static class DirLocator
	{
		/// <summary>
		/// Where a scheduled restore downloads its revisions unless told otherwise: ScheduledRestore
		/// in the data folder.
		/// </summary>
		public static string GetScheduledRestoreRootFolder()
		{
			return Path.Combine(RepositoryBLL.AppInfo.AppDataLocal, "ScheduledRestore");
		}
	}
}
