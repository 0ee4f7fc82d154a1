using System;
using System.IO;
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedTypes.Storage;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Register;
using Xunit;

namespace TalreRix.Tests.Backup
{
	/// <summary>
	/// Backups of the stand-in's databases by the agent under mono-service (the dashboard
	/// tests' registered stand-in).
	/// </summary>
	public class BackupTests : IDisposable
	{
		readonly DashboardTests _Registered = new DashboardTests();
		readonly RegistrationTests _Setup;
		readonly AgentListStore _Store;
		readonly SqlServerItem _Server;

		public BackupTests()
		{
			_Setup = _Registered._Setup;
			_Store = _Registered._Store;
			_Server = _Registered._Server;
		}

		public void Dispose()
		{
			_Registered.Dispose();
		}

		IServiceManager_10 Executor
		{
			get { return _Store.LocalAgent.QueryExecutor; }
		}

		RunBackupSettings Settings(string database, string fileName)
		{
			return new RunBackupSettings { SqlServerName = _Server.SqlServerInfo.Name, DatabaseName = database, FileName = fileName, BackupType = RevBackupType.Full };
		}

		HistoryRange Today()
		{
			return new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1));
		}

		/// <summary>
		/// Two backups of a database appended to one file, encrypted with a passphrase: both are
		/// in the history the dashboard reads and in the file's info.
		/// </summary>
		[Fact]
		public void BackupsAreInTheHistoryAndTheirFile()
		{
			string file = Path.Combine(_Setup._Folder, "master.talrerix");
			var settings = Settings("master", file);
			settings.Compress = settings.Encrypt = true;
			settings.Passphrase = "pass";
			Assert.Null(Executor.RunBackup(settings).Error);
			Assert.Null(Executor.RunBackup(settings).Error);

			var history = Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, "master", Today()).Value;
			Assert.Equal(2, history.Length);
			Assert.All(history, r => Assert.Equal(BackupStatus.Success, r.BackupStatus));
			Assert.All(history, r => Assert.Equal(file, r.FileName));
			var info = Executor.GetRevFileInfo(file, Guid.Empty).Value.RevInfo;
			Assert.Equal(StorageChainNodes.Compression | StorageChainNodes.Encryption, info.StorageInfo.ChainNodes);
			Assert.Equal(history.Select(r => r.Guid).OrderBy(g => g), info.Revisions.Select(r => r.RevisionGuid).OrderBy(g => g));
			Assert.Equal(history[0].BackupSize, StorageFile.ExtractRevision(file, history[0].Guid, "pass").Length);
			Assert.Equal(2, Executor.GetSummaryInfo(_Server.SqlServerInfo.Name, string.Empty).Value.Backups.Total);
		}

		/// <summary>
		/// A backup into a folder the agent can't write fails with the agent's error, which the
		/// dashboard's last errors show; the failed revision stays in the history. A differential
		/// backup of an agent never activated stops at the plan check.
		/// </summary>
		[Fact]
		public void AFailedBackupIsRecordedAndThePlanGatesDifferentialBackups()
		{
			string notAFolder = Path.Combine(_Setup._Folder, "file");
			File.WriteAllText(notAFolder, string.Empty);
			var result = Executor.RunBackup(Settings("master", Path.Combine(notAFolder, "master.talrerix")));
			Assert.NotNull(result.Error);
			var error = Assert.Single(Executor.GetErrors(_Server.SqlServerInfo.Name, "master", Today()).Value);
			Assert.Equal(result.Error, error.Message);
			Assert.Equal(BackupStatus.Failed, Assert.Single(Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, "master", Today()).Value).BackupStatus);

			var differential = Settings("model", Path.Combine(_Setup._Folder, "model.talrerix"));
			differential.BackupType = RevBackupType.Differential;
			Assert.Equal("The plan of this agent's account does not allow differential backups.", Executor.RunBackup(differential).Error);
			Assert.Empty(Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, "model", Today()).Value);
		}

		/// <summary>
		/// A failed backup of a database the server doesn't list leaves it in the agent's history:
		/// the tree lists it as not existing, Make Active creates it, Delete from History forgets
		/// its revisions and errors.
		/// </summary>
		[Fact]
		public void ADatabaseTheServerNoLongerListsIsMadeActiveOrDeletedFromHistory()
		{
			string name = _Server.SqlServerInfo.Name;
			Assert.Contains("'Gone' does not exist", Executor.RunBackup(Settings("Gone", Path.Combine(_Setup._Folder, "gone.talrerix"))).Error);
			Func<DatabaseItem> gone = () => new DbListRetriever().GetDatabasesForInstance(null, _Server).Single(x => x.Name == "Gone");
			Assert.True(gone().IsNotExists);

			Assert.Null(Executor.MakeActive(name, "Gone").Error);
			Assert.False(gone().IsNotExists);

			Assert.Null(Executor.DeleteFromHistory(name, "Gone").Error);
			Assert.Empty(Executor.GetRevisionHistory(name, "Gone", Today()).Value);
			Assert.Empty(Executor.GetErrors(name, "Gone", Today()).Value);
			Assert.Null(gone().RestoredDb);
		}
	}
}
