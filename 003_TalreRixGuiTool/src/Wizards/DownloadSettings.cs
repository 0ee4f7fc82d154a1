using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// What the revision browsers found in the storage, kept while the wizard runs.
	/// </summary>
	public class DownloadSettings
	{
		public UmsSqlServerInfo[] Uploads_SqlServers;

		public CloudRevisionInfo[] Uploads_Revisions;
	}
}
