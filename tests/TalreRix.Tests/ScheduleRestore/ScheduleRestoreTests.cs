using System;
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

		static HistoryRange Today()
		{
			return new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1));
		}
	}
}
