using System;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards.Restore
{
	/// <summary>
	/// The Restore Database wizard's choices: the target SQL Server (its agent runs the restore
	/// when it is active, else this program does) and database, the revision and its options.
	/// </summary>
	public class RestoreWizardData : BaseDownloadRestoreWizardData, ISelectDbWizardData, IRestoreOptionsData
	{
		private readonly AppEnvironment _Env;

		public AgentListStore Agents { get; set; }

		/// <summary>
		/// The target database's name.
		/// </summary>
		public string InitialDatabaseName { get; set; }

		/// <summary>
		/// The target SQL Server.
		/// </summary>
		public SqlServerItem SqlServerActor { get; set; }

		public bool SavePassword { get; set; }

		/// <summary>
		/// Download: the Download Manager's Restore of a downloaded file, whose wizard
		/// is opened on that revision (Immutable) and so starts at the target.
		/// </summary>
		public bool SkipSelectSourceType { get; set; }

		/// <summary>
		/// The target database as its server reported it when the options were loaded; null when
		/// there is none.
		/// </summary>
		public LiveDbProperties DatabaseProperties { get; private set; }

		public TriStateBool RestoredDbExists { get; private set; }

		/// <summary>
		/// The task queued by Queue, whose state the Restore Manager shows.
		/// </summary>
		public int QueuedTaskId { get; private set; }

		/// <summary>
		/// sqlServer null: the agent of this machine, the server chosen in the wizard.
		/// </summary>
		public RestoreWizardData(AppEnvironment env, SqlServerItem sqlServer, string dbName, RestoringRevisionInfo revisionInfo)
			: base(env, revisionInfo)
		{
			_Env = env;
			Agents = env.AgentStore;
			SqlServerActor = sqlServer;
			InitialDatabaseName = dbName;
			DownloadParameters = new DownloadSettings();
			RestoringSettings = new SharedLocalBLL.DAL.RestoringSettings();
			RestoreDb = true;
			ChangeAgent(sqlServer != null ? sqlServer.Agent : env.AgentStore.LocalAgent);
			if (sqlServer != null)
				SetTargetServer(sqlServer.SqlServerInfo, dbName);
		}

		public void SetTargetServer(SqlServerInfo info, string dbName)
		{
			SqlServerInfo = info;
			ConnectionSettings = info.GetConnectionSettings(false);
			ConnectionSettings.Database = dbName;
			TargetFileFolders = null;
		}

		/// <summary>
		/// The backup file's revisions; the revision asked before (by its guid), or the file's
		/// only one, is chosen. Answers the file's refusal, or an empty string.
		/// </summary>
		public string LoadRevisionFile(RevFileInfo_Restore file)
		{
			var wanted = RevisionInfo.RevisionGuid;
			RevisionInfo.LoadFromFile(file);
			foreach (var revision in RevisionInfo.LocalRevisionSet.Revisions)
				if (revision.RevisionGuid == wanted || RevisionInfo.LocalRevisionSet.Revisions.Count == 1)
					RevisionInfo.SelectLocalRevisionFromList(revision);
			return string.Empty;
		}

		/// <summary>
		/// The passphrase opens the file's revisions (checked against the hash in its header).
		/// </summary>
		public bool IsPassphraseValid()
		{
			var header = RevisionInfo.LocalRevisionSet != null ? RevisionInfo.LocalRevisionSet.Header : null;
			return !RevisionInfo.NeedDecrypt || (header != null && !string.IsNullOrEmpty(PassPhrase)
				&& RepositoryBLL.RepoSections.StorageInfo.IsValidPassphrase(PassPhrase, header.PassPhrase));
		}

		/// <summary>
		/// The options page's content: the backup's files as the target server lists them (renamed
		/// after the target database where the option is on) and the target database as it stands.
		/// Answers the message to show, or null.
		/// </summary>
		public MessageBoxContent LoadRestoreOptions()
		{
			var error = ExtractDefaultSqlServerFolders();
			if (!string.IsNullOrEmpty(error))
				return new MessageBoxContent(System.Windows.Forms.MessageBoxIcon.Error, error);
			RestoringSettings.OriginalDatabaseName = RevisionInfo.DbName;
			var message = ExtractDataFiles();
			if (message != null)
				return message;
			if (RestoringSettings.ChangeFilenamesWithDbName)
				RestoringSettings.UpdateFilenames(false, ConnectionSettings.Database);
			var properties = Actor.GetDbPropertiesForRestoring(ConnectionSettings);
			if (!string.IsNullOrEmpty(properties.Error))
				return new MessageBoxContent(System.Windows.Forms.MessageBoxIcon.Error, properties.Error);
			DatabaseProperties = properties.Value;
			RestoredDbExists = properties.Value != null ? TriStateBool.True : TriStateBool.False;
			return null;
		}

		/// <summary>
		/// Queues the restore and its post actions with the agent, or with this program's queue
		/// when no agent is active. Answers the error, or an empty string.
		/// </summary>
		public string Queue()
		{
			var tasks = GetAllSerializedTasks();
			var executor = Actor.ConnectedToAgent ? GetQueryExecutor() : null;
			if (executor != null)
			{
				var result = executor.QueueTasks(tasks);
				if (!string.IsNullOrEmpty(result.Error))
					return result.Error;
				QueuedTaskId = result.Value;
			}
			else
			{
				if (_Env.TaskQueue == null)
					return "This program's restore queue is not running.";
				QueuedTaskId = _Env.TaskQueue.QueueManager.AddTasks(tasks);
			}
			return string.Empty;
		}
	}
}
