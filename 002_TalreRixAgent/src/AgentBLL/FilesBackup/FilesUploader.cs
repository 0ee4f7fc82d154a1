using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using CloudBLL.BLL;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DALSerializable;
using UMS.SharedTypes;
using UmsForAgent;

namespace TalreRix.AgentBLL.FilesBackup
{
	/// <summary>
	/// The file backup job's worker: at each period it scans the job's paths and uploads the
	/// files that are new or changed since their last upload to the cloud's file storage, each
	/// as a new version there (compressed if the job says so, always encrypted with its
	/// passphrase). It runs only for an activated agent.
	/// </summary>
	public class FilesUploader
	{
		private static readonly object _PassLock = new object();

		private readonly string _ServiceUrl;
		private readonly IErrorManager _ErrorManager;
		private volatile bool _Canceled;

		public FilesUploader(string serviceUrl, IErrorManager errorManager)
		{
			_ServiceUrl = serviceUrl;
			_ErrorManager = errorManager;
		}

		/// <summary>
		/// Ends the pass that runs now after its current file.
		/// </summary>
		public void Cancel()
		{
			_Canceled = true;
		}

		/// <summary>
		/// The worker thread: every few seconds, a pass when the job's period has gone by.
		/// </summary>
		public void Run()
		{
			while (true)
			{
				try
				{
					DateTime lastScanUtc;
					var task = SettingsStorageFU.Inst.FileBackup.GetTask(out lastScanUtc);
					if (task != null && SettingsStorage.Inst.Configuration.AccountId.GetValue() != 0 && DateTime.UtcNow - lastScanUtc >= task.GetRescanInterval())
					{
						SettingsStorageFU.Inst.FileBackup.SetLastScan(DateTime.UtcNow);
						int count = Upload(task);
						if (count > 0)
							_ErrorManager.Log("File backup: {0} file(s) uploaded.", count);
					}
				}
				catch (Exception ex)
				{
					_ErrorManager.AddError(ex);
				}
				Thread.Sleep(5000);
			}
		}

		/// <summary>
		/// One pass over the job's paths; the number of files uploaded.
		/// </summary>
		public int Upload(FileSetTask task)
		{
			lock (_PassLock)
			{
				_Canceled = false;
				var configuration = SettingsStorage.Inst.Configuration;
				int accountId = RequireActivated();
				var agentId = configuration.AgentID.GetValue();
				var storage = SettingsStorageFU.Inst.FileBackup;
				var uploaded = storage.GetUploaded();
				string passphraseHash = Cryptography.GetMd5Hash(task.Passphrase ?? string.Empty);

				var changed = new List<KeyValuePair<string, FileInfo>>();
				foreach (var file in ListFiles(task.Template))
				{
					FileBackupStorage.UploadedFile last;
					// Times to the microsecond: a download sets a file's time no finer.
					if (!uploaded.TryGetValue(file.Key, out last) || last.Size != file.Value.Length || last.LastModifiedUtc.Ticks / 10 != file.Value.LastWriteTimeUtc.Ticks / 10)
						changed.Add(file);
				}
				if (changed.Count == 0)
					return 0;

				using (var service = new AuthenticationService(_ServiceUrl))
				{
					var started = service.StartUploadingFiles(agentId, accountId, Environment.MachineName, changed.Select(x => new FileForUpload2
					{
						FullName = x.Key, LastModified = x.Value.LastWriteTimeUtc, Size = x.Value.Length,
						PassphraseHash = passphraseHash, Compressed = task.Compress, Permissions = string.Empty
					}).ToArray());
					var committed = new List<CommittedFile>();
					int done = 0;
					for (; done < changed.Count && !_Canceled; done++)
					{
						if (!started[done].WasUploaded)
						{
							service.UploadFileBlob(agentId, started[done].BlobId, Pack(File.ReadAllBytes(changed[done].Value.FullName), task));
							committed.Add(new CommittedFile { FullName = changed[done].Key, BlobName = started[done].BlobId });
						}
					}
					service.CommitFiles(agentId, committed.ToArray(), task.ExpireAfterDays);
					for (int i = 0; i < done; i++)
						storage.SaveUploaded(changed[i].Key, changed[i].Value.Length, changed[i].Value.LastWriteTimeUtc, started[i].BlobId);
					return committed.Count;
				}
			}
		}

		/// <summary>
		/// The account's id; an agent never activated has no file storage.
		/// </summary>
		internal static int RequireActivated()
		{
			int accountId = SettingsStorage.Inst.Configuration.AccountId.GetValue();
			if (accountId == 0)
				throw new KnownException("The agent is not activated: files backup needs an activated account.");
			return accountId;
		}

		/// <summary>
		/// The files under the job's paths ('\\'-separated, ';'-terminated), each with its full
		/// name as the job writes paths.
		/// </summary>
		internal static IEnumerable<KeyValuePair<string, FileInfo>> ListFiles(string template)
		{
			foreach (var entry in (template ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string local = AgentPath.Normalize(entry);
				if (File.Exists(local))
					yield return new KeyValuePair<string, FileInfo>(entry, new FileInfo(local));
				else if (Directory.Exists(local))
				{
					string root = new DirectoryInfo(local).FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
					foreach (var file in new DirectoryInfo(local).GetFiles("*", SearchOption.AllDirectories).OrderBy(x => x.FullName))
						yield return new KeyValuePair<string, FileInfo>(entry.TrimEnd('\\') + "\\" + file.FullName.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '\\'), file);
				}
			}
		}

		internal static byte[] Pack(byte[] content, FileSetTask task)
		{
			if (task.Compress)
				using (var packed = new MemoryStream())
				{
					using (var zip = new GZipStream(packed, CompressionMode.Compress))
						zip.Write(content, 0, content.Length);
					content = packed.ToArray();
				}
			return Cryptography.Encrypt(content, task.Passphrase ?? string.Empty);
		}
	}
}
