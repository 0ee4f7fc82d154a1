using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using CloudBLL.BLL;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.GuiTool.Engine;
using System.Windows.Forms;
using DownloadPage = TalreRix.GuiTool.Wizards.Download.WizardPage;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Register;
using TalreRix.Tests.TaskQueue;
using TalreRix.Tests.Updates;
using TalreRix.Tests.Upload;
using Xunit;
using RevBackupType = TalreRix.StorageSharedTypes.RevBackupType;

namespace TalreRix.Tests.Download
{
	/// <summary>
	/// A revision uploaded through the agent under mono-service to Debian's pyftpdlib (the upload
	/// tests' set-up) comes back through the agent's download queue.
	/// </summary>
	public class DownloadTests : IDisposable
	{
		readonly UploadTests _Uploaded = new UploadTests();

		public void Dispose()
		{
			_Uploaded.Dispose();
		}

		internal static QueuedTaskInfo WaitUntilRun(Func<QueuedTaskInfo[]> states, int taskId)
		{
			for (int i = 0; i < 80; i++)
			{
				var state = states().Single(t => t.TaskId == taskId);
				if (state.Status != UniversalTaskStatus.New && state.Status != UniversalTaskStatus.Current)
					return state;
				Thread.Sleep(250);
			}
			throw new TimeoutException("The download task did not end.");
		}

		internal static string ToXml(BaseTask task)
		{
			return new XmlTaskWorker(null).ToXml(new List<BaseTask> { task }, false);
		}

		/// <summary>
		/// The agent lists the FTP location's copy under its server and database, refuses a wrong
		/// passphrase, and downloads it into a folder, where Verify Integrity finds it valid.
		/// </summary>
		/// <summary>
		/// An encrypted backup of master ("pass") uploaded to a new FTP location; answers its revision.
		/// </summary>
		Guid UploadMaster(out int location, out string file)
		{
			var executor = _Uploaded._Executor;
			string server = _Uploaded._Registered._Server.SqlServerInfo.Name;
			location = _Uploaded.Save(_Uploaded.Location(UploadTests.FtpPassword));
			file = Path.Combine(_Uploaded._Registered._Setup._Folder, "master.talrerix");
			Assert.Null(executor.RunBackup(new RunBackupSettings { SqlServerName = server, DatabaseName = "master", FileName = file,
				BackupType = RevBackupType.Full, Encrypt = true, Passphrase = "pass", UploadLocationIds = new[] { location } }).Error);
			var guid = executor.GetRevisionHistory(server, "master", new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow)).Value.Single().Guid;
			string backup = file;
			DashboardTests.WaitFor(() => executor.GetInfoForViewDetails(backup, guid).Value.Revision.UploadLocations.Single().UploadStatus == UploadStatus.Success);
			return guid;
		}

		[Fact]
		public void ARevisionUploadedToFtpIsListedCheckedAndDownloadedIntoAFolderThroughTheAgentsQueue()
		{
			var executor = _Uploaded._Executor;
			string server = _Uploaded._Registered._Server.SqlServerInfo.Name, folder = _Uploaded._Registered._Setup._Folder, file;
			int location;
			var guid = UploadMaster(out location, out file);

			var database = executor.GetUploadedSqlServers_OnPassiveLocation(location).Value.Single().Databases.Single();
			Assert.Equal("master", database.DatabaseName);
			var revision = executor.GetUploadedRevisions_OnPassiveLocation(location, database.Id, 10, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, BackupTypeFilter.All).Value.Single();
			Assert.Equal(guid, revision.RevisionGuid);
			Assert.True(revision.IsEncrypted);
			Func<string, bool> opens = x => executor.ValidateRevisionPassphrase(location, guid, System.Convert.ToBase64String(StorageInfo.GetHashOfPassphrase(x))).Value;
			Assert.False(opens("wrong"));
			Assert.True(opens("pass"));

			string target = Path.Combine(folder, "downloads") + Path.DirectorySeparatorChar;
			var queued = executor.QueueTasks(ToXml(DownloadTask.CreateFtpTask(location, server, "master", guid, RevBackupType.Full, DateTime.UtcNow, target, RevRetrievingMode.AllNecessary)));
			Assert.Null(queued.Error);

			var state = WaitUntilRun(() => executor.GetDownloadRevisionStates().Value, queued.Value);
			Assert.Equal(UniversalTaskStatus.Completed, state.Status);
			string downloaded = Path.Combine(target, revision.FileName);
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(downloaded));
			Assert.Null(executor.ValidateRevision(downloaded, "pass").Error);
			Assert.NotNull(executor.ValidateRevision(downloaded, "wrong").Error);
		}

		/// <summary>
		/// The Restore wizard's FTP source, against the activated agent: the location's servers and
		/// revisions through the wizard's browser, the revision chosen with its passphrase, the file
		/// it is downloaded into; Start queues the download and the restore, after which the
		/// stand-in lists the new database.
		/// </summary>
		[Fact]
		public void TheRestoreWizardsFtpSourceDownloadsTheRevisionAndRestoresIt()
		{
			string file;
			int location;
			var guid = UploadMaster(out location, out file);
			DashboardTests.SetAccountState(101, "7");
			var store = _Uploaded._Registered._Store;
			RegistrationTests.WaitUntilAnswered(store.LocalAgent);
			using (var form = new MainForm(store))
			{
				var data = new RestoreWizardData(form.Env, _Uploaded._Registered._Server, "fromftp", null);
				data.RevisionInfo.SetSource(RevSourceType.FtpRev, new SmallLocationInfo { LocationId = location, LocationType = UploadStorageType.Ftp });
				data.InitActors(form);
				var browser = data.CreateRevBrowser();
				var server = browser.GetAvailableSqlServers().Value.Single();
				data.DownloadParameters.Uploads_SqlServers = new[] { server };
				var database = data.DownloadParameters.FindCloudDatabase(server.Name, "master");
				var revision = browser.GetAvailableRevisions(database.Id, 0, DateTime.MinValue, BackupTypeFilter.All).Value.Single();
				data.SelectCloudRevision(server.AgentId, server.Name, "master", revision);
				Assert.Equal(guid, data.RevisionInfo.RevisionGuid);
				Assert.True(data.RevisionInfo.NeedDecrypt);
				data.PassPhrase = "pass";
				data.TargetPath = Path.Combine(_Uploaded._Registered._Setup._Folder, "fromftp.talrerix");
				data.SetDownloadMode(RevRetrievingMode.DownloadSingleFile);
				Assert.Null(data.LoadRestoreOptions());
				// the upload's database files, read by the agent from the copy, moved to the target's folders
				// and named after the new database, as for a backup file, unless unticked
				Assert.Equal(new[] { false, true }, data.RestoringSettings.DataFiles.Select(x => x.IsLog).OrderBy(x => x).ToArray());
				Assert.All(data.RestoringSettings.DataFiles, x => Assert.Contains("fromftp", Path.GetFileName(x.TargetPath)));
				Assert.Equal(string.Empty, data.Queue());
				Assert.Equal(UniversalTaskStatus.Completed, WaitUntilRun(() => _Uploaded._Executor.GetDownloadRevisionStates().Value, data.QueuedTaskId).Status);
			}
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(_Uploaded._Registered._Setup._Folder, "fromftp.talrerix")));
			var target = _Uploaded._Registered._Server.SqlServerInfo.GetConnectionSettings(false);
			target.Database = "fromftp";
			DashboardTests.WaitFor(() => _Uploaded._Executor.GetDbPropertiesForRestoring(target).Value != null);
		}
		/// <summary>
		/// The Download wizard of the backup history's uploaded revision, against the activated
		/// agent: into a folder, then restored as a new database (the options as the Restore
		/// Options dialog hands them over) and the downloaded file deleted, in the agent's queue.
		/// </summary>
		[Fact]
		public void TheDownloadWizardsRestoreAndDeletionFollowTheDownloadInTheAgentsQueue()
		{
			string file;
			int location;
			UploadMaster(out location, out file);
			DashboardTests.SetAccountState(101, "7");
			var registered = _Uploaded._Registered;
			var executor = _Uploaded._Executor;
			RegistrationTests.WaitUntilAnswered(registered._Store.LocalAgent);
			string folder = Path.Combine(registered._Setup._Folder, "downloads") + Path.DirectorySeparatorChar;
			var target = registered._Server.SqlServerInfo.GetConnectionSettings(false);
			target.Database = "fromdownload";
			using (var form = new MainForm(registered._Store))
			{
				var revision = executor.GetRevisionHistory(registered._Server.SqlServerInfo.Name, "master", new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow)).Value.Single();
				var data = DownloadWizardData.ForUploadedRevision(form.Env, registered._Server, new LocalRevisionInfo(revision));
				data.TargetPath = folder;
				data.SetDownloadMode(true);
				data.PassPhrase = "pass";
				data.RestoreDb = data.DeleteTargetFile = true;
				data.RestoringSettings.OriginalDatabaseName = "master";
				Assert.Null(data.ExtractDataFiles());
				data.RestoringSettings.UpdateFilenames(false, target.Database);
				data.ConnectionSettings = target;
				Assert.Null(data.Queue());
				// The history offers Download for the uploaded revision, not while its upload is
				// only queued.
				var history = form.MA.HistoryControl;
				history.ViewHistory(new[] { new LocalRevisionInfo(revision) });
				Assert.True(history.buttonDownload.Enabled);
				var queued = new LocalRevisionInfo(revision);
				queued.UploadLocations.Single().UploadStatus = UploadStatus.Queued;
				history.ViewHistory(new[] { queued });
				Assert.False(history.buttonDownload.Enabled);
			}
			var download = executor.GetDownloadRevisionStates().Value.Single();
			Assert.Equal(UniversalTaskStatus.Completed, WaitUntilRun(() => executor.GetDownloadRevisionStates().Value, download.TaskId).Status);
			DashboardTests.WaitFor(() => executor.GetRestoreRevisionStates().Value.Any());
			var restore = executor.GetRestoreRevisionStates().Value.Single();
			Assert.Equal(UniversalTaskStatus.Completed, WaitUntilRun(() => executor.GetRestoreRevisionStates().Value, restore.TaskId).Status);
			Assert.NotNull(executor.GetDbPropertiesForRestoring(target).Value);
			DashboardTests.WaitFor(() => !Directory.GetFiles(folder).Any());
		}

		/// <summary>
		/// File > Download asks which SQL Server's agent downloads only where more than one agent
		/// has SQL Servers; a server whose agent is not active is refused, the one chosen is where
		/// the backup goes.
		/// </summary>
		[Fact]
		public void TheMainMenusDownloadAsksForTheServerWhereTwoAgentsHaveSqlServers()
		{
			Func<DownloadWizardData, DownloadWizardModel> start = data => { var started = new DownloadWizardModel(data); started.Start(); return started; };
			Func<DownloadWizardModel, int> first = model => ((WizardPageBaseModel)model.CurrentPage).Key;
			var registered = _Uploaded._Registered;
			using (var form = new MainForm(registered._Store))
				Assert.Equal((int)DownloadPage.SelectSourceType, first(start(DownloadWizardData.ForChosenRevision(form.Env))));

			var stored = new AgentListStore.StoredList();
			stored.Agents.Add(new AgentListStore.StoredAgent { Host = System.Net.Dns.GetHostName(), SqlServers = { registered._Server.SqlServerInfo } });
			stored.Agents.Add(new AgentListStore.StoredAgent { Host = "otherhost", Port = 18095, SqlServers = { new SqlServerInfo { Name = "OTHERHOST,1433" } } });
			string file = Path.Combine(registered._Setup._Folder, "two-agents.xml");
			using (var stream = File.Create(file))
				new System.Xml.Serialization.XmlSerializer(typeof(AgentListStore.StoredList)).Serialize(stream, stored);
			DashboardTests.SetAccountState(101, "7");
			var agents = new AgentListStore(file);
			RegistrationTests.WaitUntilAnswered(agents.LocalAgent);
			using (var form = new MainForm(agents))
			{
				var data = DownloadWizardData.ForChosenRevision(form.Env);
				var model = start(data);
				Assert.Equal((int)DownloadPage.SelectDestinationServer, first(model));
				var list = (ListBox)model.CurrentPage.Content.Controls.Find("listServers", true)[0];
				var informer = new Account.AccountTests.RecordingInformer();
				list.SelectedItem = list.Items.Cast<SqlServerItem>().Single(x => x.SqlServerInfo.Name == "OTHERHOST,1433");
				Assert.False(model.CurrentPage.Validate(informer));
				Assert.Equal("Please select an active SQL Server", informer.Shown);

				list.SelectedItem = list.Items.Cast<SqlServerItem>().Single(x => x.Agent == agents.LocalAgent);
				Assert.True(model.CurrentPage.Validate(informer));
				Assert.Equal(registered._Server.SqlServerInfo.Name, data.SqlServerInfo.Name);
				Assert.True(data.Actor.ConnectedToAgent);
			}
		}
	}

	/// <summary>
	/// The cloud stand-in (built beside the tests) holding a revision that an upload would keep,
	/// and the account that the set-up writes into its data folder; the GUI's agent-less queue
	/// as Program.Main creates it, pointed at the stand-in by the tests' config file.
	/// </summary>
	[Collection("Process environment")]
	public class CloudDownloadTests : IDisposable
	{
		const long Account = 7;
		readonly UpdateCheckTests _Cloud = new UpdateCheckTests();
		readonly byte[] _Content;
		readonly DownloadTask _Task;

		public CloudDownloadTests()
		{
			Environment.SetEnvironmentVariable(RepositoryBLL.AppInfo.DataFolderVariable, TaskQueueTests.Folder);
			_Task = DownloadTask.CreateSqlCloudTask(UploadStorageType.SqlCloud, Guid.NewGuid(), "HOST,1433", "sales", Guid.NewGuid(), RevBackupType.Full,
				DateTime.UtcNow, Path.Combine(_Cloud._Folder, "downloads", "sales.talrerix"), RevRetrievingMode.AllNecessary);
			string revision = Path.Combine(_Cloud._Folder, "storage", Account.ToString(), _Task.AgentId.ToString(), "HOST,1433", "sales", _Task.RevisionGuid.ToString());
			Directory.CreateDirectory(revision);
			// a backup file of the revision (an unpacked SQL Server backup of some chunks)
			RepositoryBLL.StorageFile.AddRevision(Path.Combine(revision, "sales.talrerix"), true, new StorageInfo { Instance = "HOST,1433", Database = "sales" }, string.Empty,
				new SharedLocalBLL.DALSerializable.SmallRevInfo { RevisionGuid = _Task.RevisionGuid, BackupType = RevBackupType.Full }, Enumerable.Range(0, 200000).Select(x => (byte)(x * 7)).ToArray());
			_Content = File.ReadAllBytes(Path.Combine(revision, "sales.talrerix"));
			File.WriteAllText(Path.Combine(revision, "revision.txt"), string.Join("\t", (int)RevBackupType.Full, DateTime.UtcNow.Ticks, string.Empty, "False"));
			File.WriteAllText(Path.Combine(_Cloud._Folder, "accounts.txt"), "dba@example.com\tCloud-Pass1\t" + Account + "\n");
			_Cloud.StartStandIn();
			SetServiceUrl(_Cloud.ServiceUrl);
		}

		public void Dispose()
		{
			SetServiceUrl(null);
			_Cloud.Dispose();
			Environment.SetEnvironmentVariable(RepositoryBLL.AppInfo.DataFolderVariable, null);
			if (Directory.Exists(TaskQueueTests.Folder))
				Directory.Delete(TaskQueueTests.Folder, true);
		}

		static void SetServiceUrl(string url)
		{
			var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
			var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			config.AppSettings.Settings.Remove("DF_UMS_SERVICE_URL");
			if (url != null)
				config.AppSettings.Settings.Add("DF_UMS_SERVICE_URL", url);
			config.Save();
		}

		/// <summary>
		/// The wizards' browser of the storage without an agent, signed in with the login.
		/// </summary>
		static UmsRevBrowser Browser(string login, string password)
		{
			return new UmsRevBrowser(new RepositoryBLL.Interfaces.ErrorManager(), TaskManagerEnvGui.GetUmsConnectionSettings(login, password));
		}

		/// <summary>
		/// The download's set: the download, then its post actions.
		/// </summary>
		List<BaseTask> RunInAgentlessQueue(string login, string password, params BaseTask[] postActions)
		{
			var queue = Program.CreateTaskQueue(new TaskQueueWorkerGui());
			((TaskManagerEnvGui)queue.Env).SetCredentials(login, password);
			int taskId = queue.QueueManager.AddTasks(new XmlTaskWorker(null).ToXml(new List<BaseTask> { _Task }.Concat(postActions).ToList(), false));
			Func<List<BaseTask>> set = () => queue.Queue.GetAllTasksInSet(taskId);
			if (DownloadTests.WaitUntilRun(() => queue.GetDownloadRevisionStates().Value, taskId).Status == UniversalTaskStatus.Completed)
				DashboardTests.WaitFor(() => set().Count == 1 + postActions.Length && set().All(x => x.Status != UniversalTaskStatus.New && x.Status != UniversalTaskStatus.Current));
			return set();
		}

		[Fact]
		public void TheAgentlessQueueDownloadsACloudRevisionAsTheAccountSignedInTo()
		{
			var browser = Browser("dba@example.com", "Cloud-Pass1");
			var database = browser.GetAvailableSqlServers().Value.Single(x => x.Name == _Task.SqlServerName).Databases.Single();
			Assert.Equal(_Task.RevisionGuid, browser.GetUploadedRevisions(database.Id, 0, DateTime.MinValue, DateTime.MaxValue, BackupTypeFilter.All).Value.Single().RevisionGuid);

			// into a folder, under the storage's name, and verified there
			string folder = Path.GetDirectoryName(_Task.TargetPath) + Path.DirectorySeparatorChar;
			_Task.TargetPath = folder;
			var set = RunInAgentlessQueue("dba@example.com", "Cloud-Pass1", new ValidateIntegrityTask(folder, string.Empty));

			Assert.Equal(new[] { UniversalTaskStatus.Completed, UniversalTaskStatus.Completed }, set.Select(x => x.Status).ToArray());
			Assert.Equal("The backup file is valid.", set[1].ResultLogMessage);
			Assert.Equal(_Content, File.ReadAllBytes(Path.Combine(folder, "sales.talrerix")));
		}

		/// <summary>
		/// "Show a message": once the set has run, its message tells the set's outcome with the
		/// database (the program's main window shows it).
		/// </summary>
		[Fact]
		public void TheSetsMessageTellsItsOutcomeWithTheDatabase()
		{
			var set = RunInAgentlessQueue("dba@example.com", "Cloud-Pass1", new ValidateIntegrityTask(_Task.TargetPath + ".missing", string.Empty), new ShowMsgBoxTask());

			Assert.Equal(UniversalTaskStatus.Failed, set[1].Status);
			Assert.Equal("The download of the database sales has failed.", set[2].ResultLogMessage);
		}

		[Fact]
		public void AWrongLoginIsRefusedWithTheServicesMessage()
		{
			Assert.Equal("SQL Cloud Backup web storage: The login or password is incorrect.", Browser("dba@example.com", "wrong").GetAvailableSqlServers().Error);
			var state = RunInAgentlessQueue("dba@example.com", "wrong").Single();

			Assert.Equal(UniversalTaskStatus.Failed, state.Status);
			Assert.Equal("SQL Cloud Backup web storage: The login or password is incorrect.", state.ResultLogMessage);
			Assert.False(File.Exists(_Task.TargetPath));
		}

		/// <summary>
		/// Paused after its first chunk, the download keeps its file and progress; resumed, it asks
		/// the storage for the rest only.
		/// </summary>
		[Fact]
		public void APausedDownloadStopsAndTheResumedOneGoesOnFromWhereItStopped()
		{
			var progress = new TaskQueueWorkerGui();
			progress.Insert(_Task);
			var downloader = new CloudDownloader(_Cloud.ServiceUrl, 0, "dba@example.com", "Cloud-Pass1");

			var paused = downloader.Download(_Task, progress, () => UniversalTaskStatus.OnPause);
			Assert.Equal(UniversalTaskStatus.OnPause, paused.Status);
			long stoppedAt = new FileInfo(_Task.TargetPath).Length;
			Assert.InRange(stoppedAt, 1, _Content.Length - 1);
			Assert.Equal(stoppedAt, progress.GetCurrentPos(_Task.Id));

			File.WriteAllBytes(_Task.TargetPath, _Content.Take((int)stoppedAt).ToArray());
			var resumed = downloader.Download(_Task, progress, () => UniversalTaskStatus.Current);
			Assert.Equal(UniversalTaskStatus.Completed, resumed.Status);
			Assert.Equal(_Content, File.ReadAllBytes(_Task.TargetPath));
		}
	}
}
