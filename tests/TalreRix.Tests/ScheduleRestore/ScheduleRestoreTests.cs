using System;
using System.Configuration;
using System.IO;
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.ScheduleRestore;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Register;
using TalreRix.Tests.Updates;
using TalreRix.Tests.Upload;
using Xunit;

namespace TalreRix.Tests.ScheduleRestore
{
	/// <summary>
	/// Scheduled restores by the agent under mono-service (the dashboard tests' registered
	/// stand-in) of the backups it made into a folder, behind the plan's gate.
	/// </summary>
	public class ScheduleRestoreTests : IDisposable
	{
		readonly DashboardTests _Registered = new DashboardTests();
		readonly SqlServerItem _Server;
		readonly string _Folder;

		public ScheduleRestoreTests()
		{
			_Server = _Registered._Server;
			_Folder = Path.Combine(_Registered._Setup._Folder, "backups");
			Directory.CreateDirectory(_Folder);
			var backup = new RunBackupSettings { SqlServerName = _Server.SqlServerInfo.Name, DatabaseName = "master", FileName = Path.Combine(_Folder, "master.talrerix"),
				BackupType = RevBackupType.Full, Encrypt = true, Passphrase = "pass" };
			Assert.Null(Executor.RunBackup(backup).Error);
		}

		public void Dispose()
		{
			_Registered.Dispose();
		}

		IServiceManager_10 Executor
		{
			get { return _Registered._Store.LocalAgent.QueryExecutor; }
		}

		ScheduledRestoreTaskWithDetails Task(int id)
		{
			return Executor.GetScheduledRestoreTasks(_Server.SqlServerInfo.Name).Value.Tasks.Single(t => t.Task.Id == id);
		}

		/// <summary>
		/// Once the agent is activated its plan allows scheduled restores; the wizard's data, with
		/// the folder page's passphrase check (a wrong one refused), is kept by the agent, which at
		/// the task's time restores the folder's newest backup of master into a new database: the
		/// restore history shows it with its log. A revision restored once is not restored again.
		/// </summary>
		[Fact]
		public void AScheduledRestoreSavedThroughTheWizardsDataIsRunByTheAgentAtItsTime()
		{
			var agent = _Registered._Store.LocalAgent;
			Assert.False(agent.Features.CanDo(QuotaCanDo.PerformScheduledRestore));
			DashboardTests.SetAccountState(101, "7");
			RegistrationTests.WaitUntilAnswered(agent);
			Assert.True(agent.Features.CanDo(QuotaCanDo.PerformScheduledRestore));

			var data = new ScheduleRestoreWizardData(_Server, null);
			data.Parameters.SourceFolder = _Folder;
			data.Parameters.Databases = ScheduleRestoreWizardData.SplitNames("master");
			data.Parameters.Passphrase = "wrong";
			Assert.Equal("The passphrase does not open master.talrerix.", data.CheckFolderPassphrase());
			data.Parameters.Passphrase = "pass";
			Assert.Null(data.CheckFolderPassphrase());
			data.Parameters.Target.Database = "%DB_copy";
			data.Parameters.StartTimeTicks = DateTime.Now.AddSeconds(3).TimeOfDay.Ticks;
			Assert.Null(data.Save());
			Assert.True(Task(data.Parameters.Id).NextRunUtc > DateTime.UtcNow.AddSeconds(-5));

			DashboardTests.WaitFor(() => Executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "master_copy", Today(), RevBackupTypeFlags.Full, false).Value
				.Any(r => r.RestoreStatus == RestoredRevisionStatus.Restored));
			var restored = Executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "master_copy", Today(), RevBackupTypeFlags.Full, false).Value.Single();
			Assert.Contains("The master_copy database was restored", Executor.GetRestoringLogs2(restored.Guid, new[] { restored.TaskId }).Value.Single().Log);
			var run = Task(data.Parameters.Id);
			Assert.Equal("1 revision(s) queued for restore.", run.LastRunMessage);
			Assert.True(run.NextRunUtc > DateTime.UtcNow);

			Assert.Null(Executor.RunScheduledRestoreTask(data.Parameters.Id).Error);
			Assert.Equal("0 revision(s) queued for restore.", Task(data.Parameters.Id).LastRunMessage);
			Assert.Null(Executor.DeleteScheduledRestoreTask(data.Parameters.Id).Error);
			Assert.Empty(Executor.GetScheduledRestoreTasks(_Server.SqlServerInfo.Name).Value.Tasks);
		}

		internal static HistoryRange Today()
		{
			return new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1));
		}
	}

	/// <summary>
	/// A scheduled restore from the FTP location a backup was uploaded to (the upload tests'
	/// pyftpdlib): the agent downloads the copy, restores it and deletes the downloaded file.
	/// </summary>
	public class ScheduleRestoreFromFtpTests : IDisposable
	{
		readonly UploadTests _Uploaded = new UploadTests();

		public void Dispose()
		{
			_Uploaded.Dispose();
		}

		[Fact]
		public void TheNewestCopyOnTheFtpLocationIsDownloadedAndRestored()
		{
			var executor = _Uploaded._Executor;
			var server = _Uploaded._Registered._Server;
			string folder = _Uploaded._Registered._Setup._Folder;
			int location = _Uploaded.Save(_Uploaded.Location(UploadTests.FtpPassword));
			string file = Path.Combine(folder, "master.talrerix");
			Assert.Null(executor.RunBackup(new RunBackupSettings { SqlServerName = server.SqlServerInfo.Name, DatabaseName = "master", FileName = file,
				BackupType = RevBackupType.Full, Encrypt = true, Passphrase = "pass", UploadLocationIds = new[] { location } }).Error);
			var guid = executor.GetRevisionHistory(server.SqlServerInfo.Name, "master", ScheduleRestoreTests.Today()).Value.Single().Guid;
			DashboardTests.WaitFor(() => executor.GetInfoForViewDetails(file, guid).Value.Revision.UploadLocations.Single().UploadStatus == UploadStatus.Success);

			var data = new ScheduleRestoreWizardData(server, null);
			data.Parameters.SourceType = RevSourceType.Ftp;
			data.Parameters.FtpLocationId = location;
			data.Parameters.Passphrase = "pass";
			data.Parameters.DownloadTargetFolder = Path.Combine(folder, "downloads");
			data.Parameters.DeleteDownloadedFile = true;
			data.Parameters.Target.Database = "%DB_ftp";
			Assert.Null(data.Save());
			Assert.Null(executor.RunScheduledRestoreTask(data.Parameters.Id).Error);

			DashboardTests.WaitFor(() => executor.GetRestoreHistory(server.SqlServerInfo.Name, "master_ftp", ScheduleRestoreTests.Today(), RevBackupTypeFlags.Full, false).Value
				.Any(r => r.RestoreStatus == RestoredRevisionStatus.Restored && r.Guid == guid));
			DashboardTests.WaitFor(() => Directory.GetFiles(data.Parameters.DownloadTargetFolder).Length == 0);
		}
	}

	/// <summary>
	/// A scheduled restore from the account's cloud storage (the cloud stand-in, which the agent
	/// under test reads at its DF_UMS_SERVICE_URL), holding a revision as an upload keeps it.
	/// </summary>
	public class ScheduleRestoreFromCloudTests : IDisposable
	{
		readonly UpdateCheckTests _Cloud = new UpdateCheckTests();
		readonly string _AgentServiceUrl;
		readonly DashboardTests _Registered;

		public ScheduleRestoreFromCloudTests()
		{
			_Cloud.StartStandIn();
			_AgentServiceUrl = SetAgentServiceUrl(_Cloud.ServiceUrl);
			_Registered = new DashboardTests();
		}

		public void Dispose()
		{
			_Registered.Dispose();
			SetAgentServiceUrl(_AgentServiceUrl);
			_Cloud.Dispose();
		}

		static string SetAgentServiceUrl(string url)
		{
			var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalreRix.Agent.exe.config") };
			var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			string old = config.AppSettings.Settings["DF_UMS_SERVICE_URL"].Value;
			config.AppSettings.Settings["DF_UMS_SERVICE_URL"].Value = url;
			config.Save();
			return old;
		}

		static string Hash(string passphrase)
		{
			return System.Convert.ToBase64String(RepositoryBLL.RepoSections.StorageInfo.GetHashOfPassphrase(passphrase));
		}

		/// <summary>
		/// An encrypted backup of master ("pass") by the activated agent, kept in the stand-in's
		/// storage as its upload would keep it; answers its revision.
		/// </summary>
		SharedLocalBLL.DALSerializable.SmallRevInfo UploadMaster()
		{
			var server = _Registered._Server;
			var agent = _Registered._Store.LocalAgent;
			var executor = agent.QueryExecutor;
			DashboardTests.SetAccountState(101, "7");
			RegistrationTests.WaitUntilAnswered(agent);
			string file = Path.Combine(_Registered._Setup._Folder, "master.talrerix");
			Assert.Null(executor.RunBackup(new RunBackupSettings { SqlServerName = server.SqlServerInfo.Name, DatabaseName = "master", FileName = file,
				BackupType = RevBackupType.Full, Encrypt = true, Passphrase = "pass" }).Error);
			var revision = executor.GetRevFileInfo(file, Guid.Empty).Value.RevInfo.Revisions.Single();
			string kept = Path.Combine(_Cloud._Folder, "storage", "7", agent.Features.AgentId.ToString(), server.SqlServerInfo.Name, "master", revision.RevisionGuid.ToString());
			Directory.CreateDirectory(kept);
			File.Copy(file, Path.Combine(kept, "master.talrerix"));
			File.WriteAllText(Path.Combine(kept, "revision.txt"), string.Join("\t", (int)RevBackupType.Full, revision.DateCreatedUtc.Ticks, Hash("pass"), "False"));
			return revision;
		}

		/// <summary>
		/// The cloud page's passphrase check refuses a passphrase that does not open the newest
		/// revision of a chosen database; the task then restores that revision, downloaded first.
		/// </summary>
		[Fact]
		public void AWrongPassphraseIsRefusedAndTheCloudRevisionIsDownloadedAndRestored()
		{
			var server = _Registered._Server;
			var executor = _Registered._Store.LocalAgent.QueryExecutor;
			var revision = UploadMaster();

			var database = executor.GetUploadedSqlServers().Value.Single().Databases.Single();
			Assert.Equal("The passphrase does not open the backups of " + server.SqlServerInfo.Name + "\\master.", executor.ValidateDbPassphrases(new[] { database.Id }, Hash("wrong")).Error);
			Assert.Null(executor.ValidateDbPassphrases(new[] { database.Id }, Hash("pass")).Error);

			var data = new ScheduleRestoreWizardData(server, null);
			data.Parameters.SourceType = RevSourceType.SqlCloud;
			data.Parameters.CurrentAgentCloudDatabaseIds = new[] { database.Id };
			data.Parameters.Passphrase = "pass";
			data.Parameters.DownloadTargetFolder = Path.Combine(_Registered._Setup._Folder, "downloads");
			data.Parameters.Target.Database = "%DB_cloud";
			Assert.Null(data.Save());
			Assert.Null(executor.RunScheduledRestoreTask(data.Parameters.Id).Error);
			DashboardTests.WaitFor(() => executor.GetRestoreHistory(server.SqlServerInfo.Name, "master_cloud", ScheduleRestoreTests.Today(), RevBackupTypeFlags.Full, false).Value
				.Any(r => r.RestoreStatus == RestoredRevisionStatus.Restored && r.Guid == revision.RevisionGuid));
		}

		/// <summary>
		/// The Restore wizard's web-storage source through the activated agent: the revision's
		/// passphrase is checked against its upload, and the restore options list the database
		/// files that the upload's copy keeps.
		/// </summary>
		[Fact]
		public void TheRestoreWizardsCloudSourceChecksThePassphraseAndListsTheUploadsFiles()
		{
			UploadMaster();
			using (var form = new GuiTool.MainForm(_Registered._Store))
			{
				var data = new GuiTool.Wizards.Restore.RestoreWizardData(form.Env, _Registered._Server, "fromcloud", null);
				data.RevisionInfo.SetSource(RevSourceType.SqlCloudRev, null);
				data.InitActors(form);
				var browser = data.CreateRevBrowser();
				var server = browser.GetAvailableSqlServers().Value.Single();
				var uploaded = browser.GetUploadedRevisions(server.Databases.Single().Id, 0, DateTime.MinValue, DateTime.MaxValue, BackupTypeFilter.All).Value.Single();
				Assert.False(browser.ValidateRevisionPassphrase(uploaded.RevisionGuid, Hash("wrong")).Value);
				Assert.True(browser.ValidateRevisionPassphrase(uploaded.RevisionGuid, Hash("pass")).Value);

				data.SelectCloudRevision(server.AgentId, server.Name, "master", uploaded);
				Assert.Null(data.LoadRestoreOptions());
				Assert.Equal(new[] { "master", "master_log" }, data.RestoringSettings.DataFiles.Select(x => x.LogicalName).OrderBy(x => x).ToArray());
			}
		}
	}
}
