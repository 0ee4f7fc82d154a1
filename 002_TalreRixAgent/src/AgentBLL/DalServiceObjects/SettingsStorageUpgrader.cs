using System;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.EventLogs;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// Raises a storage's schema version (its user_version) one step at a time, each step in its
	/// own transaction, so a failed step leaves the storage at the version before it.
	/// </summary>
	public class SettingsStorageUpgrader
	{
		private readonly IErrorManager _ErrorManager;
		private readonly string _FileName;
		private readonly IUpgradeStorage _Scripts;
		private readonly int _TargetVersion;

		public int PreviousVersion { get; private set; }

		public SettingsStorageUpgrader(IErrorManager errorManager, string fileName, IUpgradeStorage scripts, int targetVersion)
		{
			_ErrorManager = errorManager;
			_FileName = fileName;
			_Scripts = scripts;
			_TargetVersion = targetVersion;
		}

		public SettingsStorageUpgradeResult TryUpgradeStructure()
		{
			var result = new SettingsStorageUpgradeResult();
			SqliteConnection connection;
			try
			{
				connection = SqliteStorage.OpenConnection(_FileName);
				PreviousVersion = GetVersion(connection);
			}
			catch (Exception ex)
			{
				result.ErrorMessage = ErrorManager.PrepareErrorText(ex, string.Empty);
				// A failure to open the file or read its version is reported as Unknown, apart
				// from failures during the upgrade.
				result.ErrorCode = EventId.Unknown;
				return result;
			}

			using (connection)
			{
				// A storage already at or above the target is left alone; the result then carries
				// no error and WasProceeded is not set.
				if (PreviousVersion >= _TargetVersion)
					return result;
				try
				{
					RaiseVersion(connection, _Scripts, PreviousVersion, _TargetVersion, _ErrorManager, _FileName);
					result.WasProceeded = true;
				}
				catch (Exception ex)
				{
					result.ErrorMessage = ErrorManager.PrepareErrorText(ex, string.Empty);
					result.ErrorCode = EventId.CryticalError_103_UpgradeDb;
				}
			}
			return result;
		}

		private static int GetVersion(SqliteConnection connection)
		{
			using (var command = new SqliteCommand("PRAGMA user_version", connection))
				return Convert.ToInt32(command.ExecuteScalar());
		}

		internal static void RaiseVersion(SqliteConnection connection, IUpgradeStorage scripts, int fromVersion, int toVersion, IErrorManager errorManager, string fileName)
		{
			// Going from version 3 to 5 runs script 4, then script 5; if script 5 fails, step 4 is
			// already committed and the storage stays at 4.
			for (int version = fromVersion + 1; version <= toVersion; version++)
			{
				using (var transaction = connection.BeginTransaction())
				{
					var script = scripts.GetScript(version);
					// A version with no script is still recorded, so user_version can rise without
					// any schema change.
					if (!string.IsNullOrEmpty(script))
						using (var command = new SqliteCommand(script, connection, transaction))
							command.ExecuteNonQuery();
					// PRAGMA takes no parameters; version is an int.
					using (var command = new SqliteCommand("PRAGMA user_version = " + version, connection, transaction))
						command.ExecuteNonQuery();
					transaction.Commit();
				}
				// Only steps that ran a script are logged, and only when an error manager is
				// given.
				if (errorManager != null && !string.IsNullOrEmpty(scripts.GetScript(version)))
					errorManager.Log("Local storage {0} raised to version {1}.", fileName, version);
			}
		}
	}
}
