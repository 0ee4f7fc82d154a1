using System;
using System.IO;
using System.Net;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.Uploading
{
	/// <summary>
	/// The account's cloud storage: a revision's file is kept there under the account, the agent,
	/// the server, the database and the revision (HTTP PUT, DELETE), at the user-management
	/// service's host. Only an activated agent uploads, and only while the update service says
	/// its version may.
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
			var request = CreateRequest(RevisionUrl(upload) + "/" + Uri.EscapeDataString(RemoteName(upload)), "PUT");
			request.Headers.Add("X-Backup-Type", ((int)upload.BackupType).ToString());
			request.Headers.Add("X-Backup-Started", upload.StartCreateUtc.Ticks.ToString());
			using (var file = File.OpenRead(upload.FileName))
			{
				request.ContentLength = file.Length;
				using (var stream = request.GetRequestStream())
					file.CopyTo(stream);
			}
			Run(request);
		}

		public override void Delete(QueuedUpload upload)
		{
			Run(CreateRequest(RevisionUrl(upload), "DELETE"));
		}

		/// <summary>
		/// storage/account/agent/server/database/revision under the service's address.
		/// </summary>
		private string RevisionUrl(QueuedUpload upload)
		{
			return new Uri(new Uri(ConfigItems.DF_UMS_SERVICE_URL), "/storage/") + string.Join("/",
				_Configuration.AccountId.GetValue().ToString(), _Configuration.AgentID.GetValue().ToString(),
				Uri.EscapeDataString(upload.SqlServerName ?? string.Empty), Uri.EscapeDataString(upload.DatabaseName), upload.RevisionGuid.ToString());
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
			try
			{
				request.GetResponse().Close();
			}
			catch (WebException ex)
			{
				string message = ex.Message;
				if (ex.Response != null)
					using (var reader = new StreamReader(ex.Response.GetResponseStream()))
						message = reader.ReadToEnd();
				throw new KnownException("SQL Cloud Backup web storage: " + message);
			}
		}
	}
}
