using System.IO;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.AgentBLL
{
	public class HistoryCleaner
	{
		private readonly IErrorManager _ErrorManager;

		public HistoryCleaner(IErrorManager errorManager)
		{
			_ErrorManager = errorManager;
		}

		/// <summary>
		/// Gives the space of deleted rows back to the file system, in each storage that exists.
		/// </summary>
		public void CompactDatabases()
		{
			foreach (var fileName in new[] { SettingsStorage.GetDefaultFileName(), SettingsStorageFU.GetDefaultFileName(), SettingsStorageSR.GetDefaultFileName() })
			{
				if (!File.Exists(fileName))
					continue;
				using (var connection = SqliteStorage.OpenConnection(fileName))
				using (var command = new SqliteCommand("VACUUM", connection))
					command.ExecuteNonQuery();
			}
		}
	}
}
