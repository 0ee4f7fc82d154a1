/*
 * Holds the state of a download-and-restore wizard and turns the user's choices into a list of
 * queued tasks. Whether a selected agent is Active decides, at each use, between agent-backed
 * helpers and console or local ones: the actor, the file-system adapter, the task-queue adapter
 * and the revision browser. GetAllSerializedTasks builds the task list and serializes it to XML
 * through XmlTaskWorker, while LoadParametersFromTasks reads an existing task's XML back into the
 * same option fields. ChangeAgent must run before the template methods that use Actor, and
 * InitActors before ExtractDataFiles on a local file. Data-file lists are cached per revision GUID
 * in Rev2DbFiles.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.UmsLight;
using TalreRix.StorageSharedTypes;
using TalreRix.GuiTool.Utils;
using RevBackupType = TalreRix.StorageSharedTypes.RevBackupType;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// Subclasses supply the concrete wizard; IsRestoreWizard distinguishes the restore variant by
	/// a type test against Restore.RestoreWizardData.
	/// </summary>
	public abstract class BaseDownloadRestoreWizardData
	{
		public SqlServerInfo SqlServerInfo;
		private AppEnvironment Env;
		public string TargetFilePathTemplate;
		public string TargetFolderPathTemplate;
		/// <summary>
		/// Set once in the constructor: true when a revision was passed in, false when an empty
		/// RestoringRevisionInfo was created instead.
		/// </summary>
		public readonly bool Immutable;
		public string NewEmailLogin;
		public string UmsCredentials_Login;
		public string UmsCredentials_Password;
		public ActorType ActorType { get; set; }
		public ConnectionSettings ConnectionSettings { get; set; }
		public RestoringSettings RestoringSettings { get; set; }
		public BaseFsAdapterForRestore RestoreHelper { get; protected set; }
		public bool IsRestoreWizard { get { return this is Restore.RestoreWizardData; } }
		public DataFolderRegistry FolderRegistry { get; set; }
		public SqlServerDataFolders TargetFileFolders { get; set; }
		public bool RelocateFiles { get; set; }
		public DownloadSettings DownloadParameters { get; protected set; }
		/// <summary>
		/// Only ChangeAgent assigns SelectedAgent and Actor here, so Actor stays null until
		/// ChangeAgent has been called.
		/// </summary>
		public AgentWrapper SelectedAgent { get; private set; }
		public IDownloadRestoreActor Actor { get; private set; }

		/// <summary>
		/// An agent that is null or not AgentStatus.Active falls back to the console actor.
		/// InitActors, LoadParametersFromTasks and GetTaskQueueAdapter apply the same Active test
		/// to pick their own helpers.
		/// </summary>
		public void ChangeAgent(AgentWrapper agent)
		{
			SelectedAgent = agent;

			if (SelectedAgent == null || SelectedAgent.Status != AgentStatus.Active)
			{
				Actor = new PureConsoleDownloadRestoreActor();
			}
			else
			{
				Actor = new C2ADownloadRestoreActor(SelectedAgent);
			}
		}

		public SmallLocationInfo[] CanDownloadFrom { get; set; }
		public System.Collections.Generic.List<FtpUploadTaskInfo> FtpServers { get; protected set; }
		public string TargetPath { get; set; }
		/// <summary>
		/// Changed only through SetDownloadMode, or by LoadParametersFromTasks when the stored
		/// tasks contain a DownloadTask.
		/// </summary>
		public RevRetrievingMode DownloadMode { get; private set; }
		public bool SaveTemplateFileName { get; set; }
		public bool TemplatesWereLoaded { get; set; }

		public string PassPhrase { get; set; }
		public bool ValidateIntegrity { get; set; }
		public bool DeleteTargetFile { get; set; }
		public bool DeleteTargetFileAnyway { get; set; }
		public bool RunCheckDb { get; set; }
		public bool DropDb { get; set; }
		public bool RestoreDb { get; set; }

		public RestoringRevisionInfo RevisionInfo { get; private set; }
		/// <summary>
		/// Caches each revision's data-file list by revision GUID. ExtractDataFiles reuses an
		/// existing entry instead of querying again, and this class never removes entries.
		/// </summary>
		public Dictionary<Guid, BackupFileInfoForRestore[]> Rev2DbFiles = new System.Collections.Generic.Dictionary<Guid, BackupFileInfoForRestore[]>();

		public TransEmailSettings EmailSettings { get; set; }
		public bool ShowNotification { get; set; }
		public bool SendEmail { get; set; }
		public bool SendToConfiguredEmails { get; set; }
		public bool SendEmailToSpecifiedAdresses { get; set; }
		public string SpecifiedEmails { get; set; }

		/// <summary>
		/// GetEmailSettings and LoadParametersFromTasks reset this to empty when they start.
		/// GetFtpServers only sets it on error, so an earlier message can remain.
		/// </summary>
		public string ErrorMessage { get; protected set; }

		internal BaseDownloadRestoreWizardData(AppEnvironment env, RestoringRevisionInfo revisionInfo)
		{
			this.Env = env;

			if (revisionInfo != null)
			{
				RevisionInfo = revisionInfo;
				Immutable = true;
			} else
			{
				RevisionInfo = new RestoringRevisionInfo();
				Immutable = false;
			}
		}

		/// <summary>
		/// GetFtpServers returns early while FtpServers is non-null, so clearing it here makes the
		/// next call query the current agent again. Clearing the templates and TemplatesWereLoaded
		/// allows ExtractDownloadRevPathTemplate to reload them.
		/// </summary>
		public void ResetAgentSettings()
		{
			TargetFolderPathTemplate = string.Empty;
			TargetFilePathTemplate = string.Empty;
			TemplatesWereLoaded = false;
			FtpServers = null;
			DownloadParameters.Uploads_SqlServers = null;
			DownloadParameters.Uploads_Revisions = null;
		}

		/// <summary>
		/// Returns null when there is no agent or the agent cannot run queries. Callers treat null
		/// as nothing to query and return without recording an error.
		/// </summary>
		public ServiceQueryExecutor GetQueryExecutor()
		{
			if (SelectedAgent == null) return null;
			if (!SelectedAgent.CanExecuteQueries()) return null;

			return SelectedAgent.QueryExecutor;
		}

		/// <summary>
		/// Returns ErrorMessage, which is empty when no executor is available; in that case
		/// EmailSettings stays null. The error and the value are handled independently, so a
		/// reported error does not stop a non-null value from being stored.
		/// </summary>
		public string GetEmailSettings()
		{
			ErrorMessage = string.Empty;
			EmailSettings = null;

			var executor = GetQueryExecutor();
			if (executor == null) return ErrorMessage;

			var queryResult = SelectedAgent.QueryExecutor.GetEmailSettings();
			if (!string.IsNullOrEmpty(queryResult.Error))
			{
				ErrorMessage = queryResult.Error;				
			}

			if (queryResult.Value == null)
			{
				EmailSettings = null;
			} else
			{
				EmailSettings = queryResult.Value;
			}

			return ErrorMessage;
		}

		/// <summary>
		/// The list is created before any query. Once this method has run, even with no executor or
		/// after an error, FtpServers is non-null and later calls do nothing until
		/// ResetAgentSettings clears it. Locations that CreateDataForBackupWizard does not turn
		/// into an FtpUploadTaskInfo are dropped by the as-cast.
		/// </summary>
		public void GetFtpServers()
		{
			{
				if (FtpServers != null) return;
				FtpServers = new System.Collections.Generic.List<FtpUploadTaskInfo>();

				var executor = GetQueryExecutor();
				if (executor == null) return;

				var queryResult = executor.GetUploadLocations();
				if (!string.IsNullOrEmpty(queryResult.Error))
				{
					ErrorMessage = queryResult.Error;
					return;
				}

				if (queryResult.Value != null)
				{
					for (var i = 0; i < queryResult.Value.Length; i++)
					{
						var curLocation = queryResult.Value[i];

						var task = BaseUploadTaskInfo.CreateDataForBackupWizard(curLocation) as FtpUploadTaskInfo;
						if (task != null) FtpServers.Add(task);
					}
				}
			}
		}

		/// <summary>
		/// The resulting order is the download task (only for non-local sources), then validate,
		/// restore, CHECKDB, drop, delete, e-mail and message box, as appended by
		/// AddRestoreAndOtherTasks.
		/// </summary>
		public string GetAllSerializedTasks()
		{
			var tasks = new List<BaseTask>();

			//download
			if (RevisionInfo.SourceType != RevSourceType.LocalFile)
			{
				tasks = AddDownloadTask(tasks);
			}

			//restore and other
			tasks = AddRestoreAndOtherTasks(tasks);

			var worker = new XmlTaskWorker(null);
			var sTasks = worker.ToXml(tasks, false);

			return sTasks;
		}

		/// <summary>
		/// Only SqlCloudRev and FtpRev add a task; any other source type returns the list
		/// unchanged.
		/// </summary>
		private List<BaseTask> AddDownloadTask(List<BaseTask> tasks)
		{
			switch (RevisionInfo.SourceType)
			{
				case RevSourceType.SqlCloudRev:
					var downloadCloudTask = DownloadTask.CreateSqlCloudTask(
						UploadStorageType.SqlCloud,
						RevisionInfo.AgentId,
						RevisionInfo.SqlServerName,
						RevisionInfo.DbName,
						RevisionInfo.RevisionGuid,
						RevisionInfo.BackupType,
						RevisionInfo.DateCreatedUtc,
						TargetPath,
						DownloadMode);

					tasks.Add(downloadCloudTask);
					break;

				case RevSourceType.FtpRev:
					// When no Source is set, -1 is passed as the location id.
					var locationId = RevisionInfo.Source != null ? RevisionInfo.Source.LocationId : -1;

					var downloadFtpTask = DownloadTask.CreateFtpTask(locationId,
						RevisionInfo.SqlServerName,
						RevisionInfo.DbName,
						RevisionInfo.RevisionGuid,
						RevisionInfo.BackupType,
						RevisionInfo.DateCreatedUtc,
						TargetPath,
						DownloadMode);
					tasks.Add(downloadFtpTask);
					break;

				default:
					break;
			}

			return tasks;
		}

		protected List<BaseTask> AddRestoreAndOtherTasks(List<BaseTask> tasks)
		{
			// A local file is restored in place, so its own path is used; any other source uses
			// the download target path.
			var localBackupFile = (RevisionInfo.SourceType == RevSourceType.LocalFile) ? RevisionInfo.FileName : TargetPath;

			if (ValidateIntegrity)
			{
				var validateIntegrityTask = new ValidateIntegrityTask(localBackupFile, PassPhrase);
				tasks.Add(validateIntegrityTask);
			}

			if (RestoreDb)
			{
				var restoreTask = new RestoreDbTask(localBackupFile,
					PassPhrase,
					RevisionInfo.RevisionGuid,
					RevisionInfo.DateCreatedUtc,
					ConnectionSettings,
					RestoringSettings);
				tasks.Add(restoreTask);
				restoreTask.GetConvertedDbName();
			}

			if (RunCheckDb)
			{
				var task = new RunSqlScriptTask(ConnectionSettings, SqlScriptTaskType.RunCheckDb);
				tasks.Add(task);
			}

			if (DropDb)
			{
				var task = new RunSqlScriptTask(ConnectionSettings, SqlScriptTaskType.DropDb);
				tasks.Add(task);
			}

			if (DeleteTargetFile)
			{
				var task = new DeleteFileTask(TargetPath, DeleteTargetFileAnyway);
				tasks.Add(task);
			}

            if (SendEmail)
            {
                // SendEmail requires EmailSettings to be loaded first, for example by a successful
                // GetEmailSettings.
                if (EmailSettings == null) throw new NullReferenceException("NotificationSettings");

                var tmpEmails = new System.Collections.Generic.List<string>();
                if (SendToConfiguredEmails && !string.IsNullOrEmpty(EmailSettings.DefaultEmailList))
                {
                    tmpEmails.AddRange(EmailSettings.DefaultEmailList.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                }

                if (SendEmailToSpecifiedAdresses)
                {
                    tmpEmails.AddRange(SpecifiedEmails.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                }

                // For example, DefaultEmailList "a;;b" with SpecifiedEmails "c" gives "a;b;c",
                // because empty entries are dropped by the splits.
                var tmpRegEmails = string.Join(";", tmpEmails.ToArray());


                var task = new EmailNotifyTask(tmpRegEmails, SendToConfiguredEmails, SpecifiedEmails);
                tasks.Add(task);
            }

			if (ShowNotification)
			{
				var task = new ShowMsgBoxTask();
				tasks.Add(task);
			}

			return tasks;
		}

		/// <summary>
		/// Returns null for a null revision and an empty array when HasRev2Loc is false. Otherwise
		/// it returns only the locations whose upload status is Success.
		/// </summary>
		public static SmallLocationInfo[] Load_CanDownloadFrom(LocalRevisionInfo revision)
		{
			if (revision == null) return null;
			if (!revision.HasRev2Loc) return new SmallLocationInfo[0];

			var canDownloadFrom = new List<SmallLocationInfo>();
			foreach (var curLocation in revision.UploadLocations)
			{
				if (curLocation.UploadStatus == UploadStatus.Success)
				{
					canDownloadFrom.Add(new SmallLocationInfo() { LocationId = curLocation.LocationId, LocationType = curLocation.LocationType });
				}
			}

			return canDownloadFrom.ToArray();
		}

		/// <summary>
		/// Reverses AddRestoreAndOtherTasks by reading a queued task's XML back into the option
		/// flags. When both a restore and a validate task exist, the validate task's passphrase
		/// wins because it is assigned later. DownloadMode keeps its value when no download task is
		/// present, and the e-mail recipient fields change only when a notify task exists.
		/// </summary>
		public void LoadParametersFromTasks(int taskId)
		{
			PassPhrase = string.Empty;
			ErrorMessage = string.Empty;

			IDownloadAgentAdapter queueAdapter;
			if (SelectedAgent != null && SelectedAgent.Status == AgentStatus.Active)
			{
				queueAdapter = new DownloadAgentAdapter(SelectedAgent);
			}
			else
			{
				queueAdapter = Env.CreateTaskQueueAdapter();
			}
			// With no adapter, only PassPhrase and ErrorMessage have been cleared; every other
			// option keeps its previous value.
			if (queueAdapter == null) return;

			var queryResult = queueAdapter.GetTaskDetails(taskId);
			if (!string.IsNullOrEmpty(queryResult.Error)) {
				ErrorMessage = queryResult.Error;
				return;
			}

			var errorManager = new SpyErrorManager();
			var worker = new XmlTaskWorker(errorManager);
			var tasks = worker.ReadTasks(queryResult.Value);

			var downloadTask = BaseTask.GetTask<DownloadTask>(tasks);
			if (downloadTask != null)
			{
				DownloadMode = downloadTask.DownloadMode;
			}

			var restoreTask = BaseTask.GetTask<RestoreDbTask>(tasks);
			RestoreDb = (restoreTask != null);
			if (RestoreDb)
			{
				RestoringSettings = restoreTask.RestoringSettings;
				ConnectionSettings = restoreTask.ConnectionSettings;
				PassPhrase = restoreTask.PassPhrase;
			}

			var validateTask = BaseTask.GetTask<ValidateIntegrityTask>(tasks);
			ValidateIntegrity = (validateTask != null);
			if (ValidateIntegrity)
			{
				PassPhrase = validateTask.PassPhrase;
			}

			var deleteTask = BaseTask.GetTask<DeleteFileTask>(tasks);
			DeleteTargetFile = (deleteTask != null);
			DeleteTargetFileAnyway = (deleteTask != null && deleteTask.Anyway);

			var notifyTask = BaseTask.GetTask<EmailNotifyTask>(tasks);
			SendEmail = (notifyTask != null);
			if (SendEmail)
			{
				SendEmailToSpecifiedAdresses = !string.IsNullOrEmpty(notifyTask.SpecifiedEmails);
				SpecifiedEmails = notifyTask.SpecifiedEmails;
				SendToConfiguredEmails = notifyTask.ToConfiguredEmails;
			}

			var showTask = BaseTask.GetTask<ShowMsgBoxTask>(tasks);
			ShowNotification = (showTask != null);

			// The CHECKDB and drop steps share the RunSqlScriptTask type, so every task is scanned
			// and each flag is set from its ScriptType.
			DropDb = RunCheckDb = false;
			foreach (var curTask in tasks)
			{
				if (curTask is RunSqlScriptTask) 
				{
					var scriptTask = (RunSqlScriptTask)curTask;
					switch (scriptTask.ScriptType)
					{
						case SqlScriptTaskType.DropDb:
							DropDb = true;
							break;

						case SqlScriptTaskType.RunCheckDb:
							RunCheckDb = true;
							break;
					}
				}
			}

			// Parse problems collected by SpyErrorManager replace ErrorMessage at the end.
			ErrorMessage= errorManager.GetAllErrors();
		}

		/// <summary>
		/// Rebuilds the post-download steps from the current options, without any download task,
		/// and stores them on the existing queued task by TaskId. Returns the queue's error text.
		/// </summary>
		public string ModifyPostAction(QueuedTaskInfo info)
		{
			{
				var tasks = new List<BaseTask>();
				tasks = AddRestoreAndOtherTasks(tasks);
				// a restore is not one of its own post actions
				if (info.Type == UniversalTaskType.RestoreBackup)
					tasks.RemoveAll(t => t is RestoreDbTask);

				var worker = new XmlTaskWorker(null);
				var sTasks = worker.ToXml(tasks, false);

				var queueAdapter = GetTaskQueueAdapter();
				var queryResult = queueAdapter.UpdatePostAction(info.TaskId, sTasks);
				return queryResult.Error;
			}
		}

		/// <summary>
		/// ExtractDataFiles uses RestoreHelper to list the files inside a local backup, so this
		/// must run before that path.
		/// </summary>
		public void InitActors(Form form)
		{
			if (SelectedAgent == null || SelectedAgent.Status != AgentStatus.Active)
			{
				RestoreHelper = new ConsoleFsAdapterForRestore(form);
			}
			else
			{
				RestoreHelper = new AgentFsAdapterForRestore(SelectedAgent, SqlServerInfo, form);
			}
		}

		private IDownloadAgentAdapter GetTaskQueueAdapter()
		{
			if (SelectedAgent != null && SelectedAgent.Status == AgentStatus.Active)
			{
				return new DownloadAgentAdapter(SelectedAgent);
			} else 
			{
				return Env.CreateTaskQueueAdapter();
			}
		}

		/// <summary>
		/// Attention, it can raise exceptions!
		/// </summary>
		/// <returns></returns>
		public IUmsRevBrowser CreateRevBrowser()
		{
			// Without a query-capable agent, the browser connects with the UMS login and password
			// held in this object. With an agent, the browser type follows the revision's source
			// type, and LocalFile or any other type throws NotSupportedException.
			if (SelectedAgent == null || !SelectedAgent.CanExecuteQueries())
			{
				var env = new TaskManagerEnvGui(this.UmsCredentials_Login, this.UmsCredentials_Password);
				var errorManager = env.CreateErrorManager("GuiTool.log");
				var umsCredds = env.GetUmsConnectionSettings();

				return new UmsRevBrowser(errorManager, umsCredds);
			} else
			{
				var agentExecutor = SelectedAgent.QueryExecutor;
				switch (RevisionInfo.SourceType)
				{
					case RevSourceType.SqlCloudRev:
						return new UmsRevBrowser_Console(agentExecutor);

					case RevSourceType.FtpRev:
						if (RevisionInfo.Source == null) throw new NullReferenceException("SelectedFtpServer");
						return new FtpRevBrowser_Console(agentExecutor, RevisionInfo.Source.LocationId);

					default:
						throw new NotSupportedException(RevisionInfo.SourceType.ToString());
				}
			}
		}

		/// <summary>
		/// The destination name is taken from SqlServerInfo, then ConnectionSettings.Instance, then
		/// the agent host; when all are missing, the "Run this task" line is left out. The text box
		/// is used only to shorten the single-file save path to its width.
		/// </summary>
		public string BuildSummaryInfo(TextBox text)
		{
			System.DateTime s1 = RevisionInfo.DateCreatedUtc;
			var dateTime = new DateTimeController(s1.ToLocalTime());

			string sDestination;
			if (SqlServerInfo != null) sDestination = SqlServerInfo.DisplayName;
			else if (ConnectionSettings != null) sDestination = ConnectionSettings.Instance;
			else if (SelectedAgent != null) sDestination = SelectedAgent.Host;
			else sDestination = string.Empty;

			string result;
			if (!string.IsNullOrEmpty(sDestination))
			{
				result = string.Format("Run this task on the {0} server", sDestination);
				result += "\r\n";
			} else
			{
				result = string.Empty;
			}

			// True for any non-local source; it selects the verb "Download" and makes the restore
			// appear as a separate later line.
			var downloadOnly = RevisionInfo.SourceType != RevSourceType.LocalFile;
			var verb = downloadOnly ? "Download" : "Restore";

			var dbName = RevisionInfo.DbName;
			var sqlServerName = RevisionInfo.SqlServerName;

			var backupType = RevisionInfo.BackupType;
			// For example, a differential backup in AllNecessary mode adds " and all required
			// preceding backups", while a full backup never does.
			var downloadChain = ((DownloadMode == RevRetrievingMode.AllNecessary) && backupType != StorageSharedTypes.RevBackupType.Full);

			result += string.Format("{0} {1} backup{2} of the {3} database\r\n\tcreated on {4} on the {5} server\r\n",
			                        verb, 
			                        RepositoryBLL.StorageSharedEnumConvertor.RevBackupTypeToString(backupType).ToLower(),
									(downloadChain ? " and all required preceding backups" : string.Empty), 
			                        dbName, 
			                        dateTime.ToLongString(), 
			                        sqlServerName);

			result += "\tfrom the ";
			switch (RevisionInfo.SourceType)
			{
				case RevSourceType.LocalFile:
					result += RevisionInfo.FileName;
					break;

				case RevSourceType.SqlCloudRev:
					result += "SQL Cloud Backup web storage";
					break;

				case RevSourceType.FtpRev:
					var locationId = RevisionInfo.Source != null ? RevisionInfo.Source.LocationId : -1;
					FtpUploadTaskInfo ftpTask = null;
					if (FtpServers != null)
					{
						foreach (var curTask in FtpServers)
						{
							if (curTask.LocationId == locationId)
							{
								ftpTask = curTask;
								break;
							}
						}
					}

					if (ftpTask != null)
					{
						var dbStorage = FtpUploadStorage.FromXml(ftpTask.StorageInfo.XmlParameters);
						result += string.Format("FTP server {0}", dbStorage.Host);
					}
					else
					{
						result += "FTP server";
					}
					break;
			}
			result += "\r\n";

			if (downloadOnly)
			{
				// FTP in AllNecessary mode saves several files, so only the folder is shown; for
				// example, a TargetPath of C:\b\x.talrerix shows C:\b.
				if (RevisionInfo.SourceType == RevSourceType.FtpRev && DownloadMode == RevRetrievingMode.AllNecessary)
				{
					var curLocalPath = System.IO.Path.GetDirectoryName(TargetPath);
					result += string.Format("\tsave the downloaded backups in the {0} folder", curLocalPath);
				} else
				{
					var downloadPath = string.Format("\tsave the downloaded backup as {0}", TargetPath);
					downloadPath = TextWorker.GetPathWithDots(text.Font, downloadPath, text.Width);
					result += downloadPath;
				}

			} else
			{
				result += string.Format("\ton the {0} SQL Server", sDestination);
				result += "\r\n";
				result += string.Format("\tas {0}", ConnectionSettings.Database);
			} 

			result += "\r\n";
			if (ValidateIntegrity)
			{
				result += "Verify checksum of the downloaded backup";
				result += "\r\n";
			}

			if (downloadOnly && RestoreDb)
			{
				result += string.Format("Restore this backup on the {0} SQL Server", sDestination);
				result += "\r\n\t";
				result += string.Format("as {0}", ConnectionSettings.Database);
				result += "\r\n";

			}

			if (RunCheckDb)
			{
				result += "Run DBCC CHECKDB after restore";
				result += "\r\n";
			}

			if (DeleteTargetFile || DeleteTargetFileAnyway)
			{
				// For example, with DropDb and DeleteTargetFileAnyway both false this gives "\tand
				// delete the downloaded file after successfull restore".
				result += string.Format("\t{0}delete the downloaded file after {1}restore", DropDb ? "" : "and ", DeleteTargetFileAnyway ? "" : "successfull ");
				result += "\r\n";
			}

			if (DropDb)
			{
				result += "\tand drop the database";
				result += "\r\n";
			}

			if (SendEmail)
			{
				var tmpEmails = new List<string>();
				if (SendToConfiguredEmails && !string.IsNullOrEmpty(EmailSettings.DefaultEmailList))
				{
					tmpEmails.AddRange(EmailSettings.DefaultEmailList.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
				}

				if (SendEmailToSpecifiedAdresses)
				{
					tmpEmails.AddRange(SpecifiedEmails.Split(new Char[] {';'}, StringSplitOptions.RemoveEmptyEntries));
				}

				// Joins names into readable text: ["a","b","c"] gives "a, b and c", two names give
				// "a and b", and one name is shown alone.
				var emails = string.Empty;
				for (var i = 0; i < tmpEmails.Count; i++)
				{
					emails += tmpEmails[i];
					if (i < tmpEmails.Count - 2)
					{
						emails += ", ";
					} else if (i == tmpEmails.Count - 2)
					{
						emails += " and ";
					}
				}

				result += string.Format("Notify {0}", emails);
				result += "\r\n\t";
				result += "when task is completed";
				result += "\r\n";				
			}

			return result;
		}


		/// <summary>
		/// The passphrase is hashed and Base64-encoded, or sent as an empty string when none is
		/// set, and checked by the revision browser. Exceptions are caught, and the finally block
		/// marshals the result to the form's thread, so the informer is hidden in every outcome.
		/// The informer must also be a Form because of the cast.
		/// </summary>
		public bool ValidateRevisionPassphrase(IWizardInformer informer, bool showMessages)
		{
			var form = (Form)informer;
			MethodInvoker invoker = null;

            {
                var oResult = default(ServiceQueryResult<bool>);
                var oException = default(Exception);
                var bSuccess = false;
                try
                {
                    var sEncodedPassphrase = string.Empty;
                    if (!string.IsNullOrEmpty(PassPhrase))
                    {
                        sEncodedPassphrase = Convert.ToBase64String(StorageInfo.GetHashOfPassphrase(PassPhrase));
                    }

                    var revBrowser = CreateRevBrowser();
                    oResult = revBrowser.ValidateRevisionPassphrase(RevisionInfo.RevisionGuid, sEncodedPassphrase);
                }
                catch (Exception e)
                {
                    oException = e;
                }
                finally
                {
                    // invoker ?? (invoker = ...) builds the callback delegate once and reuses it.
                    ThreadGuiWorker.Invoke(form, invoker ?? (invoker = () =>
                    {
                        informer.HideInformer();

                        if (oException != null)
                        {
                            informer.ShowException(oException);
                            bSuccess = false;
                        }
                        else if (oResult != null)
                        {
                            if (!string.IsNullOrEmpty(oResult.Error))
                            {
                                informer.ShowError(oResult.Error);
                                bSuccess = false;
                            }
                            else if (oResult.Value)
                            {
                                if (showMessages)
                                {
                                    informer.ShowInformation("The passphrase is valid.");
                                }

                                bSuccess = true;
                }
                            else
                            {
                                informer.ShowWarning("The passphrase is not valid.");
                                bSuccess = false;
                            }
                        }
                    }));
                }

                // bSuccess is set only inside the callback, so the method returns false unless
                // that callback ran and found the passphrase valid.
                return bSuccess;
            }
		}

		/// <summary>
		/// RestoringSettings is replaced with a fresh instance only when LoadFromCloudRevision
		/// reports a location; otherwise the previous settings remain.
		/// </summary>
		public void SelectCloudRevision(Guid agentId, string sqlServerName, string dbName, CloudRevisionInfo revision)
		{
			var hasLocation = RevisionInfo.LoadFromCloudRevision(agentId, sqlServerName, dbName, revision);
			if (hasLocation)
			{
				RestoringSettings = new RestoringSettings();
			}
		}

		/// <summary>
		/// AllNecessary mode saves the folder template with the flag false; every other mode saves
		/// the file template with the flag true.
		/// </summary>
		public void SaveDownloadingTemplate()
		{
			if (DownloadMode == RevRetrievingMode.AllNecessary)
			{
				Actor.SaveDownloadRevPathTemplate(false, TargetFolderPathTemplate);
			} else
			{
				Actor.SaveDownloadRevPathTemplate(true, TargetFilePathTemplate);
			}
		}

		/// <summary>
		/// Loads the actor's stored templates first. Only a local actor has empty templates
		/// replaced by defaults under the user's Personal folder; a remote actor's values are kept
		/// as returned.
		/// </summary>
		public void ExtractDownloadRevPathTemplate()
		{
			var result = Actor.ExtractDownloadPathTemplates();
			this.TargetFilePathTemplate = result.Value1;
			this.TargetFolderPathTemplate = result.Value2;

			var includeDownloadType = RevisionInfo.CanChooseDownloadMode(IsRestoreWizard);
			if (Actor.IsLocal)
			{
				if (string.IsNullOrEmpty(TargetFilePathTemplate)) TargetFilePathTemplate = GetDefaultFilePathTemplate(includeDownloadType);
				if (string.IsNullOrEmpty(TargetFolderPathTemplate)) TargetFolderPathTemplate = GetDefaultFolderTemplate();
			}

			TemplatesWereLoaded = true;
		}

		private string GetDefaultFilePathTemplate(bool includeDownloadType)
		{
			var sDownloadType = includeDownloadType ? "_%type" : string.Empty;
			// For example, with includeDownloadType this gives
			// Documents\%instance\%db\%YYYY%MM%DD_%HH%mm_%type.talrerix under the user's Personal
			// folder.
			var name = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + string.Format("\\{0}\\{1}\\%YYYY%MM%DD_%HH%mm{2}.talrerix", "%instance", "%db", sDownloadType);
			return name;
		}

		private string GetDefaultFolderTemplate()
		{
			// Yields a separate date-and-time folder per download, ending with a backslash.
			var name = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + string.Format("\\{0}\\{1}\\%YYYY%MM%DD_%HH%mm\\", "%instance", "%db");
			return name;
		}

		public void SetDownloadMode(RevRetrievingMode mode)
		{
			this.DownloadMode = mode;
		}

		public void SetDownloadMode(bool singleRevision)
		{
			var mode = GetNewDownloadMode(singleRevision);
			SetDownloadMode(mode);
		}

		/// <summary>
		/// A local file always gives File mode and a full backup from any other source gives
		/// AllNecessary. A non-full backup gives OnlyCurrent when singleRevision is true and
		/// AllNecessary otherwise.
		/// </summary>
		private RevRetrievingMode GetNewDownloadMode(bool singleRevision)
		{
			if (RevisionInfo.SourceType != RevSourceType.LocalFile)
			{
				if (RevisionInfo.BackupType != RevBackupType.Full)
				{
					if (singleRevision)
					{
						return RevRetrievingMode.OnlyCurrent;
					}
					else
					{
						return RevRetrievingMode.AllNecessary;
					}
				}
				else
				{
					return RevRetrievingMode.AllNecessary;
				}
			}

			return RevRetrievingMode.File; 
		}

		/// <summary>
		/// Creates the registry lazily and fills TargetFileFolders only once, and only when
		/// ConnectionSettings exists. Returns an empty string on success or the friendly message of
		/// any exception.
		/// </summary>
		public string ExtractDefaultSqlServerFolders()
		{
			try
			{
				if (FolderRegistry == null)
				{
					FolderRegistry = new DataFolderRegistry();
				}

				if (TargetFileFolders == null && ConnectionSettings != null)
				{
					TargetFileFolders = FolderRegistry.GetDataFolders(ConnectionSettings).Clone();
				}

				return string.Empty;
			}
			catch (Exception e)
			{
				var info = ExceptionProcessing.GetFriendlyMessage(e);
				return info.Message;
			}
		}

        /// <summary>
        /// Returns null on success and a message box description on an error or warning. A local
        /// file is read through RestoreHelper using a restore configuration. Any other source asks
        /// the revision browser and places the files in TargetFileFolders' data and log folders
        /// when they are set. Nothing is cached on failure, so a later call retries.
        /// </summary>
        public MessageBoxContent ExtractDataFiles()
        {
            if (!RevisionInfo.IsInit) throw new NullReferenceException("RestoredRevision");
            if (RestoringSettings == null) throw new NullReferenceException("RestoringSettings");


            if (Rev2DbFiles.ContainsKey(RevisionInfo.RevisionGuid))
            {
                RestoringSettings.DataFiles = Rev2DbFiles[RevisionInfo.RevisionGuid];
            }
            else
            {
                if (RevisionInfo.SourceType == RevSourceType.LocalFile)
                {
                    var revFile = BuildRestoreCommand();

                    var result = RestoreHelper.GetFileList(revFile);
                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        return new MessageBoxContent(MessageBoxIcon.Error, result.Error);
                    }

                    RestoringSettings.DataFiles = BackupFileInfoForRestore.ConvertOrCopyArray(result.Value, string.Empty, string.Empty);
                }
                else
                {
                    var revBrowser = CreateRevBrowser();

                    var result = revBrowser.GetRevisionDataFiles(ConvertToUploadLocationType(RevisionInfo.SourceType), RevisionInfo.RevisionGuid);
                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        return new MessageBoxContent(MessageBoxIcon.Error, result.Error);
                    }

                    if (result.Value == null || result.Value.Length == 0)
                    {
                        var message = @"The specified backup was created with the SQL Cloud Backup version 1.0.126 or earlier and cannot be restored directly from the cloud storage. Please download this backup prior to restore.";
                        return new MessageBoxContent(MessageBoxIcon.Warning, message);
                    }

                    RestoringSettings.DataFiles = BackupFileInfoForRestore.ConvertOrCopyArray(
                        result.Value,
                        (TargetFileFolders != null) ? TargetFileFolders.Data : string.Empty,
                        (TargetFileFolders != null) ? TargetFileFolders.Log : string.Empty);
                }

                // This is reached only on success, and ContainsKey was false above, so Add cannot
                // meet a duplicate key.
                Rev2DbFiles.Add(RevisionInfo.RevisionGuid, RestoringSettings.DataFiles);
            }

            return null;
        }

		/// <summary>
		/// Requires IdInFile to be greater than zero and ConnectionSettings to be non-null. The
		/// login and password are blanked for OwnAuth, and the passphrase is sent only when the
		/// revision needs decrypting.
		/// </summary>
		private ConfigurationRestore BuildRestoreCommand()
		{
			if (!RevisionInfo.IsInit) throw new NullReferenceException("RestoredRevision");
			if (RevisionInfo.IdInFile <= 0) throw new ArgumentException("revision file Id");

			var revFile = new ConfigurationRestore();
			revFile.OperationType = OperationType.Restore;
			revFile.RevisionId = RevisionInfo.IdInFile;
			revFile.StorageFile = RevisionInfo.FileName;

			revFile.Instance = ConnectionSettings.Instance;
			revFile.Database = ConnectionSettings.Database;
			revFile.Login = ConnectionSettings.OwnAuth ? string.Empty : ConnectionSettings.Login;
			revFile.Password = ConnectionSettings.OwnAuth ? string.Empty : ConnectionSettings.Password;

			revFile.PassPhrase = RevisionInfo.NeedDecrypt ? this.PassPhrase : string.Empty;

			revFile.RestoreSettings = new RestoringSettings(RestoringSettings);

			if (TalreRix.SharedLocalBLL.RegistryWorker.Instance.InternalVariables.LoggingEnabled)
			{
				revFile.NeedLogging = true;
			}

			return revFile;
		}

		/// <summary>
		/// Only the two remote source types map to a storage type; ExtractDataFiles calls this only
		/// for non-local sources.
		/// </summary>
		private SharedLocalBLL.DAL.UploadStorageType ConvertToUploadLocationType(RevSourceType revSourceType)
		{
			switch (revSourceType)
			{
				case RevSourceType.SqlCloudRev:
					return UploadStorageType.SqlCloud;

				case RevSourceType.FtpRev:
					return UploadStorageType.Ftp;

				default:
					throw new NotSupportedException(revSourceType.ToString());
			}
		}

		/// <summary>
		/// Returns true when anything on sqlServer changed; missing info objects are created and
		/// the server name is compared ignoring case. For SQL logins, the login used becomes first
		/// in LastLogins: [A,B,C] with C at index 2 becomes [C,A,B], and a login not found (index
		/// -1) puts a new entry in front.
		/// </summary>
		public bool ChangeLoginData(SqlServerItem sqlServer, ConnectionSettings connectionSettings, bool savePassword)
		{
			if (sqlServer == null) return false;

			var isDirty = false;
			//sql server info
			if (sqlServer.SqlServerInfo == null)
			{
				sqlServer.SqlServerInfo = new SqlServerInfo();
				isDirty = true;
			}

			if (string.Compare(sqlServer.SqlServerInfo.Name, connectionSettings.Instance, true) != 0)
			{
				sqlServer.SqlServerInfo.Name = connectionSettings.Instance;
				isDirty = true;
			}

			//logins info
			if (sqlServer.SqlServerInfo.ServerLoginsInfo == null)
			{
				sqlServer.SqlServerInfo.ServerLoginsInfo = ServerLoginInfo.createServerLoginInfo();
				isDirty = true;
			}

			var logins = sqlServer.SqlServerInfo.ServerLoginsInfo;
			if (logins.OwnAuth != connectionSettings.OwnAuth)
			{
				logins.OwnAuth = connectionSettings.OwnAuth;
				isDirty = true;
			}
			
			if (!connectionSettings.OwnAuth)
			{
				//login info
				int loginIndex = sqlServer.SqlServerInfo.FindLogin(connectionSettings.Login);
				LoginInfo loginInfo;
				if (loginIndex >= 0 && loginIndex < logins.LastLogins.Length)
				{
					loginInfo = logins.LastLogins[loginIndex];
				} else
				{
					loginInfo = new LoginInfo();					
				}

				if (loginIndex != 0)
				{
					List<LoginInfo> lastLogins;
					if (logins.LastLogins != null) lastLogins = new List<LoginInfo>(logins.LastLogins);
					else lastLogins = new List<LoginInfo>();

					//now move current login to beginning
					if (loginIndex > 0 && loginIndex < logins.LastLogins.Length)
					{
						lastLogins.RemoveAt(loginIndex);
					}

					lastLogins.Insert(0, loginInfo);
					logins.LastLogins = lastLogins.ToArray();
					isDirty = true;
				}

				if (loginInfo.Login != connectionSettings.Login)
				{
					loginInfo.Login = connectionSettings.Login;
					isDirty = true;
				}
				
				if (loginInfo.SavePassword != savePassword)
				{
					loginInfo.SavePassword = savePassword;
					isDirty = true;
				}

				// OwnAuth is already false in this branch, so the password is stored only when
				// savePassword is true.
				var password = (connectionSettings.OwnAuth || savePassword == false) ? string.Empty : connectionSettings.Password;

				if (loginInfo.Password != password) 
				{
					loginInfo.Password = password;
					isDirty = true;
				}
			}

			return isDirty;
		}

	}
}
