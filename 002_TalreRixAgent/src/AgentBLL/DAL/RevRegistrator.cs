using Mono.Data.Sqlite;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The backup revisions kept in the main storage.
	/// </summary>
	public class RevRegistrator
	{
		public const string StatusIncomplete = "Incomplete";
		public const string StatusBackupFailed = "BackupFailed";

		private readonly SqliteStorage _Storage;

		public RevRegistrator(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// A revision still incomplete at start was left so by a backup that broke off.
		/// </summary>
		public void MarkIncompleteRevisionAsBackupFailed()
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE Revisions SET Status = @failed WHERE Status = @incomplete", connection))
			{
				command.Parameters.AddWithValue("@failed", StatusBackupFailed);
				command.Parameters.AddWithValue("@incomplete", StatusIncomplete);
				command.ExecuteNonQuery();
			}
		}
	}
}
