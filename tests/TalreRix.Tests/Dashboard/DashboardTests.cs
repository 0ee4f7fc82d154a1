using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DAL;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.TabbedDialogs;
using TalreRix.GuiTool.TabbedDialogs.RevDetails;
using TalreRix.GuiTool.UserControls.MA.Dashboard;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using DeletePage = TalreRix.GuiTool.Wizards.DeleteSqlServer.WizardPage;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.Tests.Register;
using Xunit;

namespace TalreRix.Tests.Dashboard
{
	/// <summary>
	/// The dashboard of a SQL Server registered with the agent under mono-service (the
	/// registration tests' stand-in and agent).
	/// </summary>
	public class DashboardTests : IDisposable
	{
		internal readonly RegistrationTests _Setup = new RegistrationTests();
		internal readonly AgentListStore _Store;
		internal readonly SqlServerItem _Server;

		public DashboardTests()
		{
			Assert.Null(_Setup._Agent.StartService().ErrorMessage);
			_Store = new AgentListStore(Path.Combine(_Setup._Folder, AgentListStore.FILE_NAME));
			RegistrationTests.WaitUntilAnswered(_Store.LocalAgent);
			using (var registrator = new SqlServerRegistrator2(_Store))
			{
				registrator.ConnectAndValidateAndRegister(_Setup.StandInLogin(RegistrationTests.Password), false, false);
				Assert.True(registrator.WasRegistered, registrator.ConnectionResult.ErrorMessage);
				_Server = _Store.FindSqlServer(registrator.SqlServerInfo.Name);
			}
		}

		public void Dispose()
		{
			_Setup.Dispose();
		}

		[Fact]
		public void TheRetrieverFillsTheDashboardOfARegisteredServerAndItsDatabase()
		{
			var updater = new RecordingUpdater();
			var retriever = new DashboardInfoRetriever(updater, new DashboardCache());
			var server = new InstanceAndDb(SelectedObjectType.SqlServer, _Server, null);

			// A new GUI session has every part to fetch.
			var changed = retriever.GetDashboardInfo(server, DashboardTab.Backup, EGuiState.None);
			Assert.Equal(EGuiState.Tree | EGuiState.Banners, changed & (EGuiState.Tree | EGuiState.Banners));
			Assert.Null(updater.Summary.Error);
			Assert.Equal(0, updater.Summary.Value.Backups.Total);
			Assert.Null(updater.Summary.Value.Backups.LastSuccessUtc);
			Assert.Equal(SummaryStatus.Success, updater.Summary.Value.GeneralStatus);
			Assert.Empty(updater.History.Value);
			Assert.Empty(updater.Errors.Value);
			Assert.Empty(updater.Schedules.Value);

			// The database's dashboard: the stand-in's master, as the tree lists it.
			var master = new DbListRetriever().GetDatabasesForInstance(null, _Server).First(x => x.Name == "master");
			var database = new InstanceAndDb(SelectedObjectType.Database, _Server, master);
			updater.Summary = null;
			retriever.GetDashboardInfo(database, DashboardTab.Backup, EGuiState.History | EGuiState.Errors);
			Assert.Equal(0, updater.Summary.Value.Events.Errors);
			Assert.Empty(updater.History.Value);

			// Restore tab of the database: its restore history.
			retriever.GetDashboardInfo(database, DashboardTab.Restore, EGuiState.RestoreHistory);
			Assert.Null(updater.Restores.Error);
			Assert.Empty(updater.Restores.Value);
		}

		/// <summary>
		/// Delete Registration, then the server registered again: the tree lists its databases and
		/// the dashboard fetches its schedules, as for a new server (the deleted one's, kept under
		/// the same name, were shown for it, and the null reference stopped the listing).
		/// </summary>
		[Fact]
		public void AServerRegisteredAgainAfterADeleteShowsItsDatabasesAndSchedules()
		{
			using (var form = new MainForm(_Store))
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				// Not shown: its load would fix the layout file's path (MainFormSettings) to this
				// fixture's folder for the rest of the run. What the load and the selection do:
				Assert.NotEqual(IntPtr.Zero, form.Handle);
				form.Env.FillServerTree();
				form.Env.RefreshServiceState();
				var tree = form.MA.instancesControl.treeInstances;
				tree.SelectedNode = tree.Nodes[0];
				form.UpdateView();
				WaitFor(() => _Server.ScheduledBackupTasks != null);

				// The wizard's Delete, then its Finish, as the user clicks them.
				int next = (int)DeletePage.MakeChoise;
				timer.Tick += (s, e) =>
				{
					var wizard = Application.OpenForms.OfType<WindowHost>().FirstOrDefault();
					if (wizard == null || wizard.WizardModel.CurrentPage == null || wizard.WizardModel.CurrentPage.Key != next) return;
					next++;
					wizard.WizardModel.MovePageNext(wizard);
				};
				timer.Start();
				Call(form, "DeleteRegistration", _Server);
				Assert.Null(_Store.FindSqlServer(_Server.SqlServerInfo.Name));

				using (var data = new RegisterSqlServerWizardData(_Store))
				{
					data.Registrator.ConnectAndValidateAndRegister(_Setup.StandInLogin(RegistrationTests.Password), false, false);
					Call(form, "ShowServers", data.RegisteredServer);
					WaitFor(() => tree.Nodes[0].Nodes.Count == 4 && data.RegisteredServer.ScheduledBackupTasks != null);
				}
			}
		}

		static void Call(MainForm form, string method, SqlServerItem server)
		{
			typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { server });
		}

		/// <summary>
		/// Errors as the agent's work records them: one line a kind, within the range, of the
		/// database asked for; a dismissed kind is gone and the GUI sessions are told.
		/// </summary>
		[Fact]
		public void ErrorsAreGroupedFilteredAndDismissed()
		{
			var now = DateTime.UtcNow;
			AddError("master", EventsType.Error, "Backup", "Disk full", now.AddHours(-1));
			AddError("model", EventsType.Error, "Backup", "Disk full", now.AddHours(-2));
			AddError("master", EventsType.Warning, "Upload", "Slow", now.AddDays(-10));
			var executor = _Store.LocalAgent.QueryExecutor;
			var name = _Server.SqlServerInfo.Name;
			var lastDay = new HistoryRange(now.AddDays(-1), now);

			var errors = executor.GetErrors(name, string.Empty, lastDay).Value;
			var line = Assert.Single(errors);
			Assert.Equal(2, line.Count);
			Assert.Equal(new[] { "master", "model" }, line.Databases.OrderBy(x => x));
			Assert.Equal(2, executor.GetErrors(name, "MASTER", new HistoryRange(now.AddDays(-30), now)).Value.Length);
			var summary = executor.GetSummaryInfo(name, "master").Value;
			Assert.Equal(SummaryStatus.Error, summary.GeneralStatus);
			Assert.Equal(1, summary.Events.Warnings);

			var session = Guid.NewGuid();
			executor.ResetGuiState(session, executor.GetGuiState(session).Value);
			Assert.Null(executor.DismissError(name, line).Error);
			Assert.Empty(executor.GetErrors(name, string.Empty, lastDay).Value);
			Assert.Equal(EGuiState.Errors, executor.GetGuiState(session).Value);
			Assert.Equal(SummaryStatus.Warning, executor.GetSummaryInfo(name, string.Empty).Value.GeneralStatus);
		}

		/// <summary>
		/// A client can't set the account's state. A never activated agent has no plan: no banner of it. The account's cloud storage at
		/// 85% (between the thresholds) and a newer version found are told; dismissed, they stay
		/// hidden in the next GUI, and the storage banner comes back once the use grows past the
		/// dismissed value.
		/// </summary>
		[Fact]
		public void ADismissedBannerStaysDismissedAfterARestart()
		{
			var agent = _Store.LocalAgent;
			var executor = agent.QueryExecutor;
			Assert.NotNull(executor.SetOption(101, "7").Error);
			SetAccountState(105, "85");
			SetAccountState(106, "100");
			Assert.Empty(executor.GetBannerMessages(new int[0]).Value);

			SetAccountState(101, "7");
			var saver = new RegBannerInfoSaver("BannersTest");
			try
			{
				var accumulator = new BannerAccumulator(_Store, saver);
				accumulator.UpdateBannerForAgent(agent.Features.AgentId, executor.GetBannerMessages(new int[0]).Value);
				var banner = (DiskSpaceOverdraftDashboardBanner)Assert.Single(accumulator.GetAllBanners());
				Assert.Equal(85, banner.Percents);
				Assert.Contains(banner.Buttons, x => x.Action == BannerAction.Dismiss);
				accumulator.DismissDiskSpaceBanner(banner);

				executor.SetOption(109, "99.0.0.0");
				accumulator.UpdateBannerForAgent(agent.Features.AgentId, executor.GetBannerMessages(new int[0]).Value);
				var update = Assert.Single(accumulator.GetAllBanners());
				Assert.Equal(BannerId.RecommendedToInstallUpdate, update.Id);
				accumulator.DismissBanner(update.Id);

				var afterRestart = new BannerAccumulator(_Store, new RegBannerInfoSaver("BannersTest"));
				afterRestart.UpdateBannerForAgent(agent.Features.AgentId, executor.GetBannerMessages(new int[0]).Value);
				Assert.Empty(afterRestart.GetAllBanners());

				SetAccountState(105, "88");
				afterRestart.UpdateBannerForAgent(agent.Features.AgentId, executor.GetBannerMessages(new int[0]).Value);
				Assert.Equal(88, ((DiskSpaceOverdraftDashboardBanner)Assert.Single(afterRestart.GetAllBanners())).Percents);
			}
			finally
			{
				saver.Clear();
			}
		}

		/// <summary>
		/// A restored revision's details dialog, opened from the restore history as MainForm does:
		/// the log tab polls while the restore runs, the summary tab shows the backup.
		/// </summary>
		[Fact]
		public void TheDetailsDialogShowsARestoredRevisionsLogAndBackup()
		{
			var guid = Guid.NewGuid();
			var started = DateTime.UtcNow.AddHours(-1);
			Write("INSERT INTO Revisions (Status, Guid, SqlServerId, DatabaseName, FileName, StartCreateUtc, BackupSize) " +
				"SELECT 'Success', @guid, Id, 'master', 'master_full.bak', @date, 4096 FROM SqlServers", guid, started);
			Write("INSERT INTO RestoredRevisions (TaskId, SqlServerId, Guid, FileName, TargetDbName, BackupType, StorageType, BackupStartedUtc, RestoreStatus, RestoreLog) " +
				"SELECT 7, Id, @guid, 'master_full.bak', 'master', 1, 0, @date, 0, 'Downloading' FROM SqlServers", guid, started);
			var executor = _Store.LocalAgent.QueryExecutor;
			var revision = Assert.Single(executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "master",
				new HistoryRange(started.AddDays(-1), DateTime.UtcNow), RevBackupTypeFlags.Full, false).Value);

			var model = new RevRestoringDetailsModel(new RevRestoringLogData(executor, revision.TaskId, revision.Filename, revision.Guid));
			using (var dialog = new TabbedDialogHost(model))
			{
				dialog.Show();
				Func<int, string> text = page => model.Pages[page].Content.Controls[0].Text;
				WaitFor(() => text(1) == "Downloading");
				Write("UPDATE RestoredRevisions SET RestoreStatus = 1, RestoreLog = 'Downloading\nRestored' WHERE Guid = @guid", guid, started);
				WaitFor(() => text(1).EndsWith("Restored"));

				model.MoveToPage(dialog, 0);
				WaitFor(() => text(0).Contains("Backup size: 4096"));
				Assert.Contains("File: master_full.bak", text(0));
			}
		}

		internal static void WaitFor(Func<bool> condition)
		{
			var until = DateTime.Now.AddSeconds(20);
			while (!condition() && DateTime.Now < until)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.True(condition());
		}

		internal static void Write(string sql, Guid guid, DateTime date)
		{
			using (var connection = SqliteStorage.OpenConnection(SettingsStorage.GetDefaultFileName()))
			using (var command = new SqliteCommand(sql, connection))
			{
				command.Parameters.AddWithValue("@guid", guid.ToString());
				command.Parameters.AddWithValue("@date", date.Ticks);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The account's state as activation and the account's updates write it (no client may).
		/// </summary>
		internal static void SetAccountState(int id, string value)
		{
			using (var connection = SqliteStorage.OpenConnection(SettingsStorage.GetDefaultFileName()))
			using (var command = new SqliteCommand("INSERT OR REPLACE INTO Configuration (Id, Value) VALUES (@id, @value)", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				command.Parameters.AddWithValue("@value", value);
				command.ExecuteNonQuery();
			}
		}

		static void AddError(string database, EventsType severity, string area, string message, DateTime dateUtc)
		{
			using (var connection = SqliteStorage.OpenConnection(SettingsStorage.GetDefaultFileName()))
			using (var command = new SqliteCommand("INSERT INTO Errors (SqlServerId, DatabaseName, Severity, Area, Message, DateUtc) " +
				"SELECT Id, @db, @severity, @area, @message, @date FROM SqlServers", connection))
			{
				command.Parameters.AddWithValue("@db", database);
				command.Parameters.AddWithValue("@severity", (int)severity);
				command.Parameters.AddWithValue("@area", area);
				command.Parameters.AddWithValue("@message", message);
				command.Parameters.AddWithValue("@date", dateUtc.Ticks);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Keeps what the retriever hands to the GUI; the ranges are the sections' defaults.
		/// </summary>
		class RecordingUpdater : IDashboardGuiUpdater
		{
			public ServiceQueryResult<SummaryInfo> Summary;
			public ServiceQueryResult<TransRevisionInfo[]> History;
			public ServiceQueryResult<ErrorItem[]> Errors;
			public ServiceQueryResult<ScheduleGroup[]> Schedules;
			public ServiceQueryResult<RestoredRevision[]> Restores;

			static HistoryRange LastWeek()
			{
				return new HistoryRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
			}

			public HistoryRange GetDateRangeForErrors() { return LastWeek(); }
			public HistoryRange GetDateRangeForBackupHistory() { return LastWeek(); }
			public RestoreHistoryRequestDetails GetRequestDetails()
			{
				return new RestoreHistoryRequestDetails { DateRange = LastWeek(), BackupTypes = RevBackupTypeFlags.Full | RevBackupTypeFlags.Differential | RevBackupTypeFlags.TransactionLog };
			}
			public void PrepareToRetrieveInfo(UpdatableInfoType infoType) { }
			public void UpdateBackupHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<TransRevisionInfo[]> result) { History = result; }
			public void UpdateSummary(InstanceAndDb instanceAndDb, ServiceQueryResult<SummaryInfo> result) { Summary = result; }
			public void UpdateScheduledBackupTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<ScheduleGroup[]> result) { Schedules = result; }
			public void UpdateErrors(InstanceAndDb instanceAndDb, ServiceQueryResult<ErrorItem[]> result) { Errors = result; }
			public void UpdateScheduledRestoringTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoreSummarySectionContent> result) { }
			public void UpdateRestoreHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoredRevision[]> oResult) { Restores = oResult; }
			public void RefreshInstanceAndDbTree() { }
			public void UpdateBanners(IList<DashboardBanner> banners) { }
			public void ShowMsgBox(bool error, IList<string> messages) { }
			public void ReactOnException(Exception ex) { }
		}
	}
}
