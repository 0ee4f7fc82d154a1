using System;
using System.IO;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.BackupDB;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedTypes.Storage;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// Backs up a database of a registered SQL Server now: BACKUP DATABASE into a file of the
	/// agent's temporary folder, logged in with the registration's login, then the backup as a
	/// revision of the backup file. The revision is registered in the main storage from the
	/// start (Incomplete) to its end; a failure is recorded in the errors too. The GUI sessions
	/// are told of both.
	/// </summary>
	public class BackupWorker
	{
		public const string ErrorArea = "Backup";

		private readonly SettingsStorage _Storage;

		public BackupWorker(SettingsStorage storage)
		{
			_Storage = storage;
		}

		public TransRevisionInfo Run(RunBackupSettings settings)
		{
			return Run(settings, null);
		}

		/// <param name="login">The login to back up with in place of the registration's (a
		/// schedule's credentials); null for the registration's.</param>
		public TransRevisionInfo Run(RunBackupSettings settings, SqlServerInfo login)
		{
			SqlServerInfo server = _Storage.SqlServers.Find(settings.SqlServerName);
			if (server == null)
				throw new KnownException(string.Format("SQL Server {0} is not registered in this agent.", settings.SqlServerName));
			CheckPlan(settings.BackupType);

			DateTime startUtc = DateTime.UtcNow;
			var revision = new TransRevisionInfo
			{
				Guid = Guid.NewGuid(),
				Database = settings.DatabaseName,
				BackupType = settings.BackupType,
				StorageType = RevStorageType.Fs,
				StartCreateUtc = startUtc,
				FileName = AgentPath.Normalize(StorageFileNameGenerator.GetFileNameWithTemplate(server.Name, settings.DatabaseName,
					StorageFileNameGenerator.BackupTypeToShortString(settings.BackupType, RevStorageType.Fs), settings.FileName, startUtc.ToLocalTime(), false))
			};
			_Storage.RevRegistrator.Add(server.Id, revision);
			GuiSessionStates.Raise(EGuiState.Tree | EGuiState.History);

			string bakFile = Path.Combine(Path.Combine(RepositoryBLL.AppInfo.AppDataLocal, "Temp"), revision.Guid + ".bak");
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(bakFile));
				BackupFileInfo[] dataFiles;
				using (var adapter = new SqlAdapter(login ?? server))
				{
					adapter.Open();
					adapter.Backup(settings.DatabaseName, bakFile, settings.BackupType, settings.CopyOnly);
					dataFiles = adapter.GetBackupFileList(bakFile);
				}
				byte[] backup = File.ReadAllBytes(bakFile);
				var header = new StorageInfo
				{
					Instance = server.Name,
					Database = settings.DatabaseName,
					ChainNodes = (settings.Compress ? StorageChainNodes.Compression : StorageChainNodes.None)
						| (settings.Encrypt ? StorageChainNodes.Encryption : StorageChainNodes.None)
				};
				var fileRevision = new SmallRevInfo { RevisionGuid = revision.Guid, DateCreatedUtc = startUtc, BackupType = revision.BackupType, StorageType = revision.StorageType, DataFiles = dataFiles };
				revision.RevisionSize = StorageFile.AddRevision(revision.FileName, settings.Overwrite, header, settings.Passphrase, fileRevision, backup);
				revision.BackupSize = backup.Length;
				revision.BackupStatus = BackupStatus.Success;
				_Storage.RevRegistrator.SetResult(revision.Guid, RevRegistrator.StatusSuccess, revision.BackupSize, revision.RevisionSize);
				if (settings.UploadLocations != null)
					foreach (var upload in settings.UploadLocations)
						_Storage.Uploads.Queue(revision.Guid, upload.LocationId, upload.ExpireInDays, upload.ExpireLength);
				else if (settings.UploadLocationIds != null)
					foreach (int locationId in settings.UploadLocationIds)
						_Storage.Uploads.Queue(revision.Guid, locationId, true, 0);
			}
			catch (Exception ex)
			{
				_Storage.RevRegistrator.SetResult(revision.Guid, RevRegistrator.StatusBackupFailed, 0, 0);
				_Storage.Errors.Add(server.Id, settings.DatabaseName, EventsType.Error, ErrorArea, ex.Message);
				GuiSessionStates.Raise(EGuiState.History | EGuiState.Errors);
				throw;
			}
			finally
			{
				if (File.Exists(bakFile))
					File.Delete(bakFile);
			}
			GuiSessionStates.Raise(EGuiState.History);
			return revision;
		}

		/// <summary>
		/// Differential and transaction log backups are the plan's: an agent never activated, or
		/// whose plan and its grace period are over, makes full backups only.
		/// </summary>
		private void CheckPlan(RevBackupType backupType)
		{
			if (backupType == RevBackupType.Full)
				return;
			QuotaCanDo feature = backupType == RevBackupType.Differential ? QuotaCanDo.DifferentialBackup : QuotaCanDo.TransactionLogBackup;
			if (!GetFeatures(_Storage.Configuration).CanDo(feature))
				throw new KnownException(string.Format("The plan of this agent's account does not allow {0} backups.",
					backupType == RevBackupType.Differential ? "differential" : "transaction log"));
		}

		/// <summary>
		/// What the account's plan allows while it is in force (the cloud upload asks it too).
		/// </summary>
		internal static FeaturesManager GetFeatures(ConfigurationItems config)
		{
			return new FeaturesManager(config.AgentID.GetValue(), config.GetAccountState(DateTime.UtcNow));
		}
	}
}
