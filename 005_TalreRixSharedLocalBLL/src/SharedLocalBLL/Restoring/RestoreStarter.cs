using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.BackupDB;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.SharedLocalBLL.Restoring
{
	/// <summary>
	/// Restores a revision of a revision file: its SQL Server backup is taken out of the file (the
	/// passphrase checked) into a temporary file that the SQL Server reads, and removed after.
	/// </summary>
	public class RestoreStarter
	{
		public string LogsFolder;

		/// <summary>
		/// The files of the revision's database, as the target SQL Server lists them from its backup.
		/// </summary>
		public ServiceQueryResult<BackupFileInfo[]> GetDataFilesForRevision(ConfigurationRestore config)
		{
			try
			{
				var connection = new ConnectionSettings { Instance = config.Instance, Database = "master", OwnAuth = string.IsNullOrEmpty(config.Login), Login = config.Login, Password = config.Password };
				BackupFileInfo[] files = null;
				WithExtractedBackup(config.StorageFile, Guid.Empty, config.RevisionId, config.PassPhrase, bakFile =>
				{
					using (var adapter = OpenAdapter(connection))
						files = adapter.GetBackupFileList(bakFile);
				});
				return new ServiceQueryResult<BackupFileInfo[]> { Value = files };
			}
			catch (Exception ex)
			{
				return new ServiceQueryResult<BackupFileInfo[]> { Error = ExceptionProcessing.GetFriendlyMessage(ex).Message, FailReason = ServiceFailReason.Other };
			}
		}

		/// <summary>
		/// Runs the task's RESTORE DATABASE; each step goes into the log. A failure throws.
		/// </summary>
		public void Restore(RestoreDbTask task, StringBuilder log)
		{
			var dbName = task.TargetDbName ?? task.ConnectionSettings.Database;
			log.AppendLine(string.Format("{0:u} Reading revision {1} from {2}", DateTime.UtcNow, task.RevisionGuid, task.BackupFile));
			WithExtractedBackup(task.BackupFile, task.RevisionGuid, 0, task.PassPhrase, bakFile =>
			{
				log.AppendLine(string.Format("{0:u} Restoring the {1} database on {2}", DateTime.UtcNow, dbName, task.ConnectionSettings.Instance));
				var master = new ConnectionSettings { Instance = task.ConnectionSettings.Instance, Database = "master", OwnAuth = task.ConnectionSettings.OwnAuth, Login = task.ConnectionSettings.Login, Password = task.ConnectionSettings.Password };
				using (var adapter = OpenAdapter(master))
					adapter.Restore(dbName, bakFile, task.RestoringSettings ?? new RestoringSettings());
			});
			log.AppendLine(string.Format("{0:u} The {1} database was restored", DateTime.UtcNow, dbName));
		}

		/// <summary>
		/// Raised after each revision Convert writes; Cancel stops before the next.
		/// </summary>
		public event EventHandler<RestoreEventArgs> RestoreProgress;

		/// <summary>
		/// Writes each revision of the set as a SQL Server backup named from the template (its
		/// substitutions made with the revision's header and date; .bak where it gives no
		/// extension). Answers what failed; an empty list when all were written.
		/// </summary>
		public List<Exception> Convert(ConfigurationConvert config)
		{
			var errors = new List<Exception>();
			try
			{
				var info = StorageFile.ReadInfo(config.StorageFile);
				if (!info.FileExists)
					throw new KnownException(string.Format("The {0} file was not found.", config.StorageFile));
				var keys = config.RevisionSet ?? new RevisionIntKey[0];
				for (int i = 0; i < keys.Length; i++)
				{
					var revision = Array.Find(info.Revisions, r => r.IdInFile == keys[i].IdInFile);
					if (revision == null)
					{
						errors.Add(new KnownException(string.Format("The file {0} holds no revision {1}.", config.StorageFile, keys[i].IdInFile)));
						continue;
					}
					var target = StorageFileNameGenerator.GetFileNameWithTemplate(info.StorageInfo.Instance, info.StorageInfo.Database,
						StorageFileNameGenerator.BackupTypeToShortString(revision.BackupType, revision.StorageType), config.BackupFilenameTemplate, revision.DateCreatedUtc.ToLocalTime(), false);
					if (string.IsNullOrEmpty(Path.GetExtension(target)))
						target += ".bak";
					try
					{
						StorageFile.ExtractRevision(config.StorageFile, revision.RevisionGuid, config.PassPhrase, target);
					}
					catch (Exception ex)
					{
						errors.Add(ex);
					}
					var progress = new RestoreEventArgs { ProcessedDataLength = i + 1, TotalDataLength = keys.Length };
					if (RestoreProgress != null)
						RestoreProgress(this, progress);
					if (progress.Cancel)
						break;
				}
			}
			catch (Exception ex)
			{
				errors.Add(ex);
			}
			return errors;
		}

		/// <summary>
		/// Reads the revision (by its guid, else by its id in the file) with the passphrase; throws
		/// where the file, the revision or the passphrase is wrong.
		/// </summary>
		public static void CheckRevision(string storageFile, Guid revisionGuid, string passPhrase)
		{
			WithExtractedBackup(storageFile, revisionGuid, 0, passPhrase, bakFile => { });
		}

		public static SqlAdapter OpenAdapter(ConnectionSettings connection)
		{
			var info = new SqlServerInfo { Name = connection.Instance, WinAuth = connection.OwnAuth, Login = connection.Login, Password = connection.Password };
			var adapter = new SqlAdapter(info);
			adapter.Open();
			return adapter;
		}

		private static void WithExtractedBackup(string storageFile, Guid revisionGuid, int idInFile, string passPhrase, Action<string> action)
		{
			var bakFile = Path.Combine(Path.GetTempPath(), "talrerix-restore-" + Guid.NewGuid().ToString("N") + ".bak");
			try
			{
				File.WriteAllBytes(bakFile, ExtractBackup(storageFile, revisionGuid, idInFile, passPhrase));
				action(bakFile);
			}
			finally
			{
				IoWorker.DeleteFile(bakFile);
			}
		}

		/// <summary>
		/// A revision asked by its id in the file (no guid given) is found in the file's list.
		/// </summary>
		private static byte[] ExtractBackup(string storageFile, Guid revisionGuid, int idInFile, string passPhrase)
		{
			if (revisionGuid == Guid.Empty)
			{
				var info = StorageFile.ReadInfo(storageFile);
				if (!info.FileExists)
					throw new KnownException(string.Format("The {0} file was not found.", storageFile));
				var revision = idInFile > 0
					? Array.Find(info.Revisions, r => r.IdInFile == idInFile)
					: (info.Revisions.Length > 0 ? info.Revisions[info.Revisions.Length - 1] : null);
				if (revision == null)
					throw new KnownException(string.Format("The file {0} holds no revision {1}.", storageFile, idInFile));
				revisionGuid = revision.RevisionGuid;
			}
			return StorageFile.ExtractRevision(storageFile, revisionGuid, passPhrase);
		}
	}
}
