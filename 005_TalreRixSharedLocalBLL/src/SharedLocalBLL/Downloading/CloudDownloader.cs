using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using TalreRix.RepositoryBLL.Utils;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Downloads from the account's cloud storage at the user-management service's host, where an
	/// upload keeps a revision under storage/account/agent/server/database/revision/. The agent
	/// names its account; without an agent the account is the one that the login and password sign
	/// in to (storage/account answers its id, or the service's refusal).
	/// </summary>
	public class CloudDownloader : BaseDownloader
	{
		private readonly Uri _Storage;
		private readonly long _AccountId;
		private readonly string _Login;
		private readonly string _Password;

		public CloudDownloader(string serviceUrl, long accountId, string login, string password)
		{
			_Storage = new Uri(new Uri(serviceUrl), "/storage/");
			_AccountId = accountId;
			_Login = login;
			_Password = password;
		}

		/// <summary>
		/// The account's id: the agent's, else the sign-in's.
		/// </summary>
		public long SignIn()
		{
			if (_AccountId != 0)
				return _AccountId;
			if (string.IsNullOrEmpty(_Login))
				throw new KnownException("Sign in to the SQL Cloud Backup web storage with your login and password.");
			return long.Parse(ReadText(new Uri(_Storage, "account")), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// One line an uploaded database: agent, server, database.
		/// </summary>
		public string[][] ListDatabases()
		{
			return Lines(ReadText(new Uri(_Storage, SignIn().ToString(CultureInfo.InvariantCulture))));
		}

		/// <summary>
		/// One line a revision: id, backup type, start (UTC ticks), passphrase hash, compressed, file, size.
		/// </summary>
		public string[][] ListRevisions(Guid agentId, string sqlServerName, string databaseName)
		{
			return Lines(ReadText(DatabaseUri(agentId, sqlServerName, databaseName, string.Empty)));
		}

		protected override string FindRemoteFile(DownloadTask task, out long size)
		{
			var line = ListRevisions(task.AgentId, task.SqlServerName, task.DbName).FirstOrDefault(x => Guid.Parse(x[0]) == task.RevisionGuid);
			if (line == null)
				throw new KnownException(string.Format("The SQL Cloud Backup web storage holds no revision {0} of the {1} database.", task.RevisionGuid, task.DbName));
			size = long.Parse(line[line.Length - 1], CultureInfo.InvariantCulture);
			return line[line.Length - 2];
		}

		protected override Stream OpenRead(DownloadTask task, string remoteFile, long offset)
		{
			var request = CreateRequest(DatabaseUri(task.AgentId, task.SqlServerName, task.DbName, task.RevisionGuid + "/" + Uri.EscapeDataString(remoteFile)));
			if (offset > 0)
				request.AddRange(offset);
			return GetResponse(request).GetResponseStream();
		}

		private Uri DatabaseUri(Guid agentId, string sqlServerName, string databaseName, string rest)
		{
			return new Uri(_Storage, string.Join("/", SignIn().ToString(CultureInfo.InvariantCulture), agentId.ToString(),
				Uri.EscapeDataString(sqlServerName ?? string.Empty), Uri.EscapeDataString(databaseName ?? string.Empty), rest));
		}

		private static string[][] Lines(string text)
		{
			return text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('\t')).ToArray();
		}

		private HttpWebRequest CreateRequest(Uri uri)
		{
			var request = (HttpWebRequest)WebRequest.Create(uri);
			request.KeepAlive = false;
			if (!string.IsNullOrEmpty(_Login))
				request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_Login + ":" + _Password));
			return request;
		}

		private string ReadText(Uri uri)
		{
			using (var response = GetResponse(CreateRequest(uri)))
			using (var reader = new StreamReader(response.GetResponseStream()))
				return reader.ReadToEnd();
		}

		/// <summary>
		/// A refusal is told in the service's words (the uploads' too).
		/// </summary>
		public static WebResponse GetResponse(HttpWebRequest request)
		{
			try
			{
				return request.GetResponse();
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
