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

		/// <summary>
		/// The revision list's filters: how many (all where not positive), since when, which types.
		/// </summary>
		public int CloudRevisionsFilter_QuickFilter;

		public System.DateTime CloudRevisionsFilter_CustomDate = System.DateTime.MinValue;

		public BackupTypeFilter CloudRevisionsFilter_BackupType = BackupTypeFilter.All;

		public CloudDatabaseInfo FindCloudDatabase(string sqlServerName, string dbName)
		{
			foreach (var server in Uploads_SqlServers ?? new UmsSqlServerInfo[0])
				foreach (var database in server.Databases ?? new CloudDatabaseInfo[0])
					if (server.Name == sqlServerName && database.DatabaseName == dbName)
						return database;
			return null;
		}
	}
}
