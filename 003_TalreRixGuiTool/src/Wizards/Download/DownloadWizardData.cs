using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Download
{
	/// <summary>
	/// The Download wizard's choices: the agent that downloads (else this program's queue), the
	/// uploaded revision and the locations it can come from, where it is saved and what follows.
	/// </summary>
	public class DownloadWizardData : BaseDownloadRestoreWizardData
	{
		private readonly AppEnvironment _Env;

		public Form ParentForm { get; private set; }

		public DownloadWizardData(AppEnvironment env, AgentWrapper agent, SqlServerInfo sqlServerInfo, SmallLocationInfo[] canDownloadFrom, RestoringRevisionInfo revisionInfo)
			: base(env, revisionInfo)
		{
			_Env = env;
			SqlServerInfo = sqlServerInfo;
			CanDownloadFrom = canDownloadFrom;
			DownloadParameters = new DownloadSettings();
			ChangeAgent(agent);
		}

		/// <summary>
		/// An uploaded revision of the backup history, taken from an FTP server it went to, else
		/// from the web storage.
		/// </summary>
		public static DownloadWizardData ForUploadedRevision(AppEnvironment env, SqlServerItem server, LocalRevisionInfo revision)
		{
			var locations = Load_CanDownloadFrom(revision);
			var data = new DownloadWizardData(env, server.Agent, server.SqlServerInfo, locations, new RestoringRevisionInfo());
			// a location of the agent's FTP servers, else the web storage
			data.GetFtpServers();
			var ftp = locations.FirstOrDefault(x => data.FtpServers.Any(f => f.LocationId == x.LocationId));
			var type = ftp != null ? UploadStorageType.Ftp : UploadStorageType.SqlCloud;
			int locationId = ftp != null ? ftp.LocationId : -1;
			// a revision that an empty passphrase doesn't open is encrypted
			var executor = data.GetQueryExecutor();
			var open = executor != null ? executor.ValidateRevisionPassphrase(locationId, revision.Guid, string.Empty) : null;
			data.SelectCloudRevision(server.Agent.Features != null ? server.Agent.Features.AgentId : Guid.Empty, server.SqlServerInfo.Name, revision.Database, new CloudRevisionInfo
			{
				RevisionGuid = revision.Guid,
				BackupType = revision.RevBackupType,
				DateCreatedUtc = revision.StartCreateTS.Utc,
				IsEncrypted = open != null && string.IsNullOrEmpty(open.Error) && !open.Value,
				LocationId = locationId,
				LocationType = type
			});
			return data;
		}

		/// <summary>
		/// A revision to be chosen in a storage, downloaded by this machine's agent (the main menu's
		/// Download).
		/// </summary>
		public static DownloadWizardData ForChosenRevision(AppEnvironment env)
		{
			return new DownloadWizardData(env, env.AgentStore.LocalAgent, null, null, null);
		}

		/// <summary>
		/// The main menu's Download asks which SQL Server's agent downloads where more than one
		/// agent has SQL Servers.
		/// </summary>
		public bool ShowSelectServer
		{
			get { return !Immutable && _Env.AgentStore.RegisteredAgents.Count > 1; }
		}

		public AgentListStore Agents
		{
			get { return _Env.AgentStore; }
		}

		public void SelectServer(SqlServerItem server)
		{
			SqlServerInfo = server.SqlServerInfo;
			ChangeAgent(server.Agent);
		}

		/// <summary>
		/// Queues the download and its post actions with the agent, or with this program's queue
		/// when no agent is active. Answers the error, or an empty string.
		/// </summary>
		public string Queue()
		{
			var tasks = GetAllSerializedTasks();
			var executor = Actor.ConnectedToAgent ? GetQueryExecutor() : null;
			if (executor != null)
				return executor.QueueTasks(tasks).Error;
			if (_Env.TaskQueue == null)
				return "This program's download queue is not running.";
			// without an agent the web storage is read as the account signed in to
			if (!string.IsNullOrEmpty(UmsCredentials_Login))
				_Env.QueueManagerEnv.SetCredentials(UmsCredentials_Login, UmsCredentials_Password);
			_Env.TaskQueue.QueueManager.AddTasks(tasks);
			return string.Empty;
		}

		public void SetParentForm(Form form)
		{
			ParentForm = form;
		}

		/// <summary>
		/// The download keeps no passphrase of its own: the one given is the revision's.
		/// </summary>
		public bool ValidateRevisionPassphrase(IWizardInformer informer, bool useRestorePassphrase)
		{
			return base.ValidateRevisionPassphrase(informer, false);
		}
	}
}
