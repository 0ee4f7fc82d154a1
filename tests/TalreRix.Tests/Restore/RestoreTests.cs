using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Register;
using Xunit;

namespace TalreRix.Tests.Restore
{
	/// <summary>
	/// Restores by the agent under mono-service of a backup it made of the stand-in's master (the
	/// dashboard tests' registered stand-in), through its download/restore queue.
	/// </summary>
	public class RestoreTests : IDisposable
	{
		readonly DashboardTests _Registered = new DashboardTests();
		readonly SqlServerItem _Server;
		readonly string _File;
		readonly Guid _Revision;

		public RestoreTests()
		{
			_Server = _Registered._Server;
			_File = Path.Combine(_Registered._Setup._Folder, "master.talrerix");
			var backup = new RunBackupSettings { SqlServerName = _Server.SqlServerInfo.Name, DatabaseName = "master", FileName = _File, BackupType = RevBackupType.Full, Encrypt = true, Passphrase = "pass" };
			Assert.Null(Executor.RunBackup(backup).Error);
			_Revision = Executor.GetRevFileInfo(_File, Guid.Empty).Value.RevInfo.Revisions.Single().RevisionGuid;
		}

		public void Dispose()
		{
			_Registered.Dispose();
		}

		IServiceManager_10 Executor
		{
			get { return _Registered._Store.LocalAgent.QueryExecutor; }
		}

		ConnectionSettings Target(string database)
		{
			var target = _Server.SqlServerInfo.GetConnectionSettings(false);
			target.Database = database;
			return target;
		}

		QueuedTaskInfo Restore(string passphrase, ConnectionSettings target, RestoringSettings settings)
		{
			var task = new RestoreDbTask(_File, passphrase, _Revision, DateTime.UtcNow, target, settings);
			task.GetConvertedDbName();
			var queued = Executor.QueueTasks(new XmlTaskWorker(null).ToXml(new List<BaseTask> { task }, false));
			Assert.Null(queued.Error);
			return WaitUntilRun(queued.Value);
		}

		QueuedTaskInfo WaitUntilRun(int taskId)
		{
			for (int i = 0; i < 60; i++)
			{
				var state = Executor.GetRestoreRevisionStates().Value.Single(t => t.TaskId == taskId);
				if (state.Status != UniversalTaskStatus.New && state.Status != UniversalTaskStatus.Current)
					return state;
				Thread.Sleep(250);
			}
			throw new TimeoutException("The restore task did not end.");
		}

		/// <summary>
		/// The wizard's way, against the activated agent: the backup file read on the agent's
		/// machine, the passphrase checked against its header, the backup's files renamed after the
		/// new database, the options checked, the restore queued with the agent; the stand-in then
		/// lists the database, and the restore history shows it with its log.
		/// </summary>
		[Fact]
		public void TheWizardsDataRestoresTheRevisionUnderANewName()
		{
			DashboardTests.SetAccountState(101, "7");
			var store = _Registered._Store;
			RegistrationTests.WaitUntilAnswered(store.LocalAgent);
			Assert.Equal(AgentStatus.Active, store.LocalAgent.Status);
			using (var form = new MainForm(store))
			{
				var data = new RestoreWizardData(form.Env, _Server, "copy", null);
				data.InitActors(form);
				var file = data.RestoreHelper.AnalyzeFile(_File, Guid.Empty);
				Assert.Null(file.Error);
				data.LoadRevisionFile(file.FileInfo);
				Assert.Equal(_Revision, data.RevisionInfo.RevisionGuid);
				Assert.True(data.RevisionInfo.NeedDecrypt);
				data.PassPhrase = "wrong";
				Assert.False(data.IsPassphraseValid());
				data.PassPhrase = "pass";
				Assert.True(data.IsPassphraseValid());

				Assert.Null(data.LoadRestoreOptions());
				Assert.Equal(2, data.RestoringSettings.DataFiles.Length);
				Assert.All(data.RestoringSettings.DataFiles, f => Assert.StartsWith("copy", Path.GetFileName(f.TargetPath)));
				Assert.Equal(string.Empty, data.Actor.CanRestoreWithOptions(data.ConnectionSettings, data.RestoringSettings).Value);
				Assert.Equal(string.Empty, data.Queue());
				Assert.Equal(UniversalTaskStatus.Completed, WaitUntilRun(data.QueuedTaskId).Status);
			}
			Assert.Equal(DatabaseState.Normal, Executor.GetDbPropertiesForRestoring(Target("copy")).Value.State);
			var restored = Assert.Single(Executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "copy", Today(), RevBackupTypeFlags.Full, false).Value);
			Assert.Equal(RestoredRevisionStatus.Restored, restored.RestoreStatus);
			Assert.Contains("The copy database was restored", Executor.GetRestoringLogs2(_Revision, new[] { restored.TaskId }).Value.Single().Log);
		}

		/// <summary>
		/// A wrong passphrase fails the restore with the file's refusal; Try again from the
		/// restore history, with the task's revision, runs the same task once more.
		/// </summary>
		[Fact]
		public void AWrongPassphraseFailsTheRestoreAndTryAgainRunsItAgain()
		{
			var state = Restore("wrong", Target("copy"), new RestoringSettings());
			Assert.Equal(UniversalTaskStatus.Failed, state.Status);
			var history = Assert.Single(Executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "copy", Today(), RevBackupTypeFlags.Full, true).Value);
			Assert.Equal(RestoredRevisionStatus.Failed, history.RestoreStatus);
			Assert.Contains("passphrase", Executor.GetRestoringLogs2(_Revision, new[] { state.TaskId }).Value.Single().Log);

			Assert.Null(Executor.TryRestoreAgain(state.TaskId, _Revision).Error);
			Assert.Equal(UniversalTaskStatus.Failed, WaitUntilRun(state.TaskId).Status);
			Assert.Single(Executor.GetRestoreHistory(_Server.SqlServerInfo.Name, "copy", Today(), RevBackupTypeFlags.Full, true).Value);
		}

		/// <summary>
		/// Over an existing database the restore needs REPLACE: the wizard's check says so before,
		/// and the server refuses it as SQL Server does; with REPLACE and NORECOVERY it is left
		/// restoring.
		/// </summary>
		[Fact]
		public void RestoringOverAnExistingDatabaseNeedsReplace()
		{
			var settings = new RestoringSettings();
			Assert.Contains("already exists", Executor.CanRestoreWithOptions(Target("model"), settings).Value);
			var state = Restore("pass", Target("model"), settings);
			Assert.Equal(UniversalTaskStatus.Failed, state.Status);
			Assert.Contains("other than the existing 'model' database", Executor.GetRestoringLogs2(_Revision, new[] { state.TaskId }).Value.Single().Log);

			settings.Replace = true;
			settings.RecoveryMode = RestoreRecoveryType.WithNoRecovery;
			Assert.Equal(string.Empty, Executor.CanRestoreWithOptions(Target("model"), settings).Value);
			Assert.Equal(UniversalTaskStatus.Completed, Restore("pass", Target("model"), settings).Status);
			Assert.Equal(DatabaseState.Restoring, Executor.GetDbPropertiesForRestoring(Target("model")).Value.State);

			settings.RecoveryMode = RestoreRecoveryType.WithStandby;
			Assert.Equal("Please specify the standby file.", Executor.CanRestoreWithOptions(Target("other"), settings).Value);
		}

		static HistoryRange Today()
		{
			return new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1));
		}
	}
}
