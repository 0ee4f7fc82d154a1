using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TalreRix.AgentBLL;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.Scheduling;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Scheduler;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Notifications;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Gui;
using Xunit;

namespace TalreRix.Tests.Schedule
{
	/// <summary>
	/// Schedules made through the wizard's data, kept by the agent under mono-service (the
	/// dashboard tests' registered stand-in, the account's state written as activation stores
	/// it), and run by the agent's scheduler on the same storage.
	/// </summary>
	public class ScheduleTests : IDisposable
	{
		readonly DashboardTests _Registered = new DashboardTests();
		readonly SqlServerItem _Server;
		readonly string _Folder;

		public ScheduleTests()
		{
			_Server = _Registered._Server;
			_Folder = Path.Combine(_Registered._Setup._Folder, "backups");
			Directory.CreateDirectory(_Folder);
			DashboardTests.SetAccountState(101, "7");
		}

		public void Dispose()
		{
			_Registered.Dispose();
		}

		IServiceManager_10 Executor
		{
			get { return _Server.Agent.QueryExecutor; }
		}

		/// <summary>
		/// The wizard's data of a schedule of the given databases, a full backup every 5 minutes
		/// from midnight into the test's folder, saved to the agent.
		/// </summary>
		ScheduleWizardData SaveSchedule(params string[] databases)
		{
			return SaveSchedule(data => { }, databases);
		}

		ScheduleWizardData SaveSchedule(Action<ScheduleWizardData> setUp, params string[] databases)
		{
			var data = new ScheduleWizardData(_Server, 0, databases[0]);
			data.Load();
			data.CheckedDatabases.AddRange(databases.Skip(1));
			var full = data.Schedules[(int)BackupType.Full];
			full.StartTime = TimeSpan.Zero;
			full.Enabled = true;
			full.Frequency = 5;
			full.Measure = FrequencyMeasure.Minutes;
			data.BackupRootFolder = _Folder;
			setUp(data);
			data.Save();
			return data;
		}

		[Fact]
		public void AScheduleSavedThroughTheWizardIsRunByTheSchedulerAndMovesOn()
		{
			var data = SaveSchedule("master", "model");
			var group = Assert.Single(Executor.GetSchedules(_Server.SqlServerInfo.Name).Value);
			Assert.Equal(new[] { "master", "model" }, group.Databases.Select(x => x.DatabaseName));
			Assert.Equal(string.Empty, group.Schedules[0].BackupPwd);
			var next = group.GetNextRunUtc();
			Assert.InRange(next, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5));

			new BackupScheduler(SettingsStorage.Open()).RunDue(next);

			var range = new HistoryRange(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddMinutes(1));
			foreach (var database in new[] { "master", "model" })
			{
				var revision = Assert.Single(Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, database, range).Value);
				Assert.Equal(BackupStatus.Success, revision.BackupStatus);
				Assert.Equal(_Folder, Path.GetDirectoryName(revision.FileName));
				Assert.True(File.Exists(revision.FileName));
			}
			var ran = Executor.GetScheduleById(data.ScheduleGroupId, true).Value;
			Assert.True(ran.GetNextRunUtc() > next);
			Assert.Equal(next, ran.Schedules[0].LastRunUtc);

			// Disabled, it is not run; deleted, it is gone.
			Assert.Null(Executor.EnableSchedule(data.ScheduleGroupId, false).Error);
			new BackupScheduler(SettingsStorage.Open()).RunDue(DateTime.UtcNow.AddDays(1));
			Assert.Equal(2, Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, string.Empty, range).Value.Length);
			Assert.Null(Executor.DeleteSchedule(data.ScheduleGroupId).Error);
			Assert.Empty(Executor.GetSchedules(_Server.SqlServerInfo.Name).Value);
		}

		/// <summary>
		/// A run that can't make its destination folder (a path under a file) fails before the
		/// backup starts; the failure is in the errors, as a backup's is.
		/// </summary>
		[Fact]
		public void ARunThatCannotMakeItsFolderIsInTheErrors()
		{
			string notAFolder = Path.Combine(_Folder, "file");
			File.WriteAllText(notAFolder, string.Empty);
			var data = SaveSchedule(x => x.BackupRootFolder = Path.Combine(notAFolder, "sub"), "master");
			new BackupScheduler(SettingsStorage.Open()).RunDue(Executor.GetScheduleById(data.ScheduleGroupId, true).Value.GetNextRunUtc());
			var error = Assert.Single(Executor.GetErrors(_Server.SqlServerInfo.Name, "master", new HistoryRange(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddMinutes(1))).Value);
			Assert.Equal(BackupWorker.ErrorArea, error.Area);
		}

		/// <summary>
		/// A schedule edited through the wizard keeps the last run the scheduler gave it.
		/// </summary>
		[Fact]
		public void AnEditedScheduleKeepsItsLastRun()
		{
			var data = SaveSchedule("model");
			var next = Executor.GetScheduleById(data.ScheduleGroupId, true).Value.GetNextRunUtc();
			new BackupScheduler(SettingsStorage.Open()).RunDue(next);
			var edit = new ScheduleWizardData(_Server, data.ScheduleGroupId, null);
			edit.Load();
			edit.Save();
			Assert.Equal(next, Executor.GetScheduleById(data.ScheduleGroupId, true).Value.Schedules[0].LastRunUtc);
		}

		/// <summary>
		/// Where old backupsets are deleted, a third full backup removes the first one's file;
		/// its history stays.
		/// </summary>
		[Fact]
		public void OnlyTheLastBackupsetsAreKeptWhereAsked()
		{
			var data = SaveSchedule(x => { x.NeedAutoDeleteStorageFile = true; x.StoredBackupsetCount = 2; }, "model");
			var group = Executor.GetScheduleById(data.ScheduleGroupId, true).Value;
			var scheduler = new BackupScheduler(SettingsStorage.Open());
			for (int i = 0; i < 3; i++)
			{
				Thread.Sleep(1100);
				Assert.Empty(scheduler.Run(group, group.Schedules[0], group.Databases, false, false));
			}
			var revisions = Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, "model", new HistoryRange(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow)).Value;
			Assert.Equal(3, revisions.Length);
			Assert.Equal(revisions.Take(2).Select(x => x.FileName).OrderBy(x => x), Directory.GetFiles(_Folder).OrderBy(x => x));
		}

		/// <summary>
		/// A scheduled backup that fails is told to the error recipients through the SMTP server
		/// of the agent's notification settings (Debian's aiosmtpd as the sink).
		/// </summary>
		[Fact]
		public void AFailedScheduledBackupSendsTheErrorNotification()
		{
			int port = AgentConnectorTests.FreePort();
			var smtp = new SmtpServerSettings { Host = "127.0.0.1", Port = port, FromEmail = "agent@example.com", DisplayName = "Agent" };
			Assert.Null(Executor.ApplyNotificationSettings(new TransNotificationSettings
			{
				Status = (int)TransNotificationSettings.StatusValue.Active,
				EmailSettings = new TransEmailSettings { DeliveryMode = (int)NotificationDeliveryMode.SmtpServer, SmtpSettings = smtp.ToXml() },
				SendErrorReports = true,
				ErrorReportsSpecifiedEmailList = "dba@example.com"
			}).Error);
			var output = new StringBuilder();
			using (var sink = Process.Start(new ProcessStartInfo("aiosmtpd", "-n -l 127.0.0.1:" + port) { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				sink.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				sink.BeginOutputReadLine();
				try
				{
					Thread.Sleep(1000);
					var data = SaveSchedule("nosuchdb");
					var group = Executor.GetScheduleById(data.ScheduleGroupId, true).Value;
					var failures = new BackupScheduler(SettingsStorage.Open()).Run(group, group.Schedules[0], group.Databases, false, false);
					Assert.StartsWith("nosuchdb: ", Assert.Single(failures));
					for (int i = 0; i < 50 && !output.ToString().Contains("nosuchdb"); i++)
						Thread.Sleep(100);
					lock (output)
					{
						Assert.Contains("Subject: SQL Cloud Backup: a scheduled backup failed", output.ToString());
						Assert.Contains("dba@example.com", output.ToString());
						Assert.Contains("nosuchdb", output.ToString());
					}
				}
				finally
				{
					sink.Kill();
				}
			}
		}
	}
}
