using System;
using System.IO;
using System.Net;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.StorageSharedTypes;
using TalreRix.SharedTypes.Storage;

namespace TalreRix.AgentBLL.Uploading
{
	/// <summary>
	/// The account's cloud storage: a revision's file is kept there under the account, the agent,
	/// the server, the database and the revision (HTTP PUT, DELETE), at the user-management
	/// service's host. Only an activated agent uploads, only while the update service says its
	/// version may, and only what its plan and storage quota allow.
	/// </summary>
	public class CloudUploader : RevisionUploader
	{
		private readonly ConfigurationItems _Configuration;

		public CloudUploader(ConfigurationItems configuration)
		{
			_Configuration = configuration;
		}

		public override void Test()
		{
			if (_Configuration.AccountId.GetValue() == 0)
				throw new KnownException("The agent is not activated.");
			var check = new XmlServiceManager().CheckUpdates();
			if (!string.IsNullOrEmpty(check.Error))
				throw new KnownException(check.Error);
			if (check.Value.VersionInfo != null && !check.Value.VersionInfo.CanUploadRevisions)
				throw new KnownException("This version of the agent can no longer upload backups to the SQL Cloud Backup web storage. Please update it.");
		}

		public override void Upload(QueuedUpload upload)
		{
			Test();
			CheckPlan(upload);
			var request = CreateRequest(RevisionUrl(upload) + "/" + Uri.EscapeDataString(RemoteName(upload)), "PUT");
			request.Headers.Add("X-Backup-Type", ((int)upload.BackupType).ToString());
			request.Headers.Add("X-Backup-Started", upload.StartCreateUtc.Ticks.ToString());
			var header = (StorageInfo)StorageFile.ReadInfo(upload.FileName).StorageInfo;
			request.Headers.Add("X-Passphrase-Hash", PassphraseHash(header));
			request.Headers.Add("X-Compressed", ((header.ChainNodes & StorageChainNodes.Compression) != 0).ToString());
			using (var file = File.OpenRead(upload.FileName))
			{
				request.ContentLength = file.Length;
				using (var stream = request.GetRequestStream())
					file.CopyTo(stream);
			}
			Run(request);
		}

		/// <summary>
		/// The plan must allow uploads of the backup's type, and the file must fit in what is left
		/// of the account's storage quota (0: none).
		/// </summary>
		private void CheckPlan(QueuedUpload upload)
		{
			var features = BackupWorker.GetFeatures(_Configuration);
			if (!features.CanDo(QuotaCanDo.UploadBackup))
				throw new KnownException("Your subscription plan does not allow to upload backups to the cloud storage.");
			if (upload.BackupType == RevBackupType.Differential && !features.CanDo(QuotaCanDo.UploadDifferentialBackup))
				throw new KnownException("Differential backups cannot be uploaded to the cloud storage.");
			if (upload.BackupType == RevBackupType.TransactionLog && !features.CanDo(QuotaCanDo.UploadTransactionLogBackup))
				throw new KnownException("Transaction log backups cannot be uploaded to the cloud storage.");
			long quota = _Configuration.DiskSpaceQuota.GetValue();
			if (quota > 0 && _Configuration.UsedDiskSpace.GetValue() + new FileInfo(upload.FileName).Length > quota)
				throw new KnownException("The backup does not fit in the account's cloud storage quota.");
		}

		/// <summary>
		/// Whether the database's revisions in the storage (if any) were made with this passphrase
		/// hash (Base64) and compression.
		/// </summary>
		public bool CanAddRevisions(string sqlServerName, string databaseName, string passphraseHash, bool compress)
		{
			Test();
			string list;
			using (var client = new WebClient())
				list = client.DownloadString(DatabaseUrl(sqlServerName, databaseName) + "/");
			foreach (string line in list.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] fields = line.Split('\t');
				if (fields[3] != passphraseHash || fields[4] != compress.ToString())
					return false;
			}
			return true;
		}

		/// <summary>
		/// The hash of the passphrase the file's revisions are encrypted with; that of an empty one
		/// for a file not encrypted.
		/// </summary>
		private static string PassphraseHash(StorageInfo header)
		{
			return Convert.ToBase64String(header.IsEncrypted ? header.PassPhrase : StorageInfo.GetHashOfPassphrase(string.Empty));
		}

		public override void Delete(QueuedUpload upload)
		{
			Run(CreateRequest(RevisionUrl(upload), "DELETE"));
		}

		/// <summary>
		/// storage/account/agent/server/database under the service's address.
		/// </summary>
		private string DatabaseUrl(string sqlServerName, string databaseName)
		{
			return new Uri(new Uri(ConfigItems.DF_UMS_SERVICE_URL), "/storage/") + string.Join("/",
				_Configuration.AccountId.GetValue().ToString(), _Configuration.AgentID.GetValue().ToString(),
				Uri.EscapeDataString(sqlServerName ?? string.Empty), Uri.EscapeDataString(databaseName));
		}

		private string RevisionUrl(QueuedUpload upload)
		{
			return DatabaseUrl(upload.SqlServerName, upload.DatabaseName) + "/" + upload.RevisionGuid;
		}

		private static HttpWebRequest CreateRequest(string url, string method)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = method;
			request.KeepAlive = false;
			return request;
		}

		private static void Run(HttpWebRequest request)
		{
			SharedLocalBLL.Downloading.CloudDownloader.GetResponse(request).Close();
		}
	}
}
