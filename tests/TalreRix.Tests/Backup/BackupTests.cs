using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.GuiTool.Wizards.Backup.Models;
using TalreRix.GuiTool.TabbedDialogs;
using TalreRix.GuiTool.TabbedDialogs.RevDetails;
using TalreRix.SharedLocalBLL.Features;
using EvteRio.Windows.iGridLib;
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
		/// The wizard, as Backup opens it for a database: its pages in turn, then Finish runs
		/// the backup on the agent, whose history the dashboard reads.
		/// </summary>
		[Fact]
		public void ABackupStartedThroughTheWizardIsInTheHistoryTheDashboardReads()
		{
			string file = Path.Combine(_Setup._Folder, "wizard.talrerix");
			var data = new BackupWizardData(null, _Store, _Server, "model");
			using (var wizard = (WindowHost)WizardManager.CreateBackupWizard(data))
			{
				var model = wizard.WizardModel;
				wizard.Show();
				Func<WizardPage, bool> on = page => model.CurrentPage != null && model.CurrentPage.Key == page.GetHashCode() && wizard.Controls.Find("buttonNext", true)[0].Enabled;
				DashboardTests.WaitFor(() => on(WizardPage.SelectDb));
				model.MovePageNext(wizard);
				DashboardTests.WaitFor(() => on(WizardPage.BackupOptions));
				data.RevisionFileName = file;
				data.Encrypt = true;
				data.Passphrase = data.PassphraseConfirm = "pass";
				model.MovePageNext(wizard);
				DashboardTests.WaitFor(() => on(WizardPage.UploadOptions));
				model.MovePageNext(wizard);
				DashboardTests.WaitFor(() => on(WizardPage.Summary));
				model.MovePageNext(wizard);
				DashboardTests.WaitFor(() => wizard.DialogResult == DialogResult.OK);
			}
			var revision = Assert.Single(Executor.GetRevisionHistory(_Server.SqlServerInfo.Name, "model", Today()).Value);
			Assert.Equal(BackupStatus.Success, revision.BackupStatus);
			Assert.Equal(file, revision.FileName);
			Assert.Equal(StorageChainNodes.Compression | StorageChainNodes.Encryption, StorageFile.ReadInfo(file).StorageInfo.ChainNodes);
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

			// The history's Details: the file's page lists both revisions.
			var model = new RevBackupDetailsModel(new RevRestoringLogData(Executor, 0, file, history[0].Guid));
			using (var dialog = new TabbedDialogHost(model))
			{
				dialog.Show();
				DashboardTests.WaitFor(() => model.Pages[0].Content.Controls[0].Text.Contains("Backup size"));
				// The dialog starts no load while another runs: the tab moves once the first page's load has ended.
				var load = typeof(TabbedDialogModelBase).GetField("_Thread", BindingFlags.NonPublic | BindingFlags.Instance);
				DashboardTests.WaitFor(() => !((Thread)load.GetValue(model)).IsAlive);
				model.MoveToPage(dialog, 1);
				var grid = (iGrid)model.Pages[1].Content.Controls.Find("gridRevisions", true)[0];
				DashboardTests.WaitFor(() => grid.Rows.Count == 2);
			}
		}

		/// <summary>
		/// The options page's rules: a file, a passphrase confirmed, the plan's backup types.
		/// </summary>
		[Fact]
		public void TheOptionsPageAsksForAFileAConfirmedPassphraseAndThePlansBackupType()
		{
			var data = new BackupWizardData(null, _Store, _Server, "master");
			var none = new FeaturesManager(Guid.Empty, null);
			Assert.Equal("Please specify the backup file.", BackupOptionsPageModel.GetValidationMessage(data, none));
			data.RevisionFileName = "/tmp/x.talrerix";
			data.Encrypt = true;
			data.Passphrase = "a";
			data.PassphraseConfirm = "b";
			Assert.Equal("The passphrase and its confirmation do not match.", BackupOptionsPageModel.GetValidationMessage(data, none));
			data.PassphraseConfirm = "a";
			data.BackupType = RevBackupType.TransactionLog;
			Assert.Equal("Your subscription plan does not allow transaction log backups.", BackupOptionsPageModel.GetValidationMessage(data, none));
			Assert.Empty(BackupOptionsPageModel.GetValidationMessage(data, new FeaturesManager(Guid.Empty, AccountStateInfo.Create(1, true, DateTime.UtcNow.AddDays(10), DateTime.MinValue, 0, 0, null, DateTime.UtcNow))));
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

		/// <summary>
		/// An agent activated with a plan in force makes differential backups, once a full
		/// backup (not copy-only) is their base, as the SQL Server says.
		/// </summary>
		[Fact]
		public void AnActivatedAgentsDifferentialBackupFollowsAFullOne()
		{
			DashboardTests.SetAccountState(101, "7");
			DashboardTests.SetAccountState(103, DateTime.UtcNow.AddDays(30).ToString(System.Globalization.CultureInfo.InvariantCulture));
			string file = Path.Combine(_Setup._Folder, "model.talrerix");
			var differential = Settings("model", file);
			differential.BackupType = RevBackupType.Differential;
			Assert.Contains("a current database backup does not exist", Executor.RunBackup(differential).Error);

			var copyOnly = Settings("model", file);
			copyOnly.CopyOnly = true;
			Assert.Null(Executor.RunBackup(copyOnly).Error);
			Assert.Contains("a current database backup does not exist", Executor.RunBackup(differential).Error);
			Assert.Null(Executor.RunBackup(Settings("model", file)).Error);
			Assert.Null(Executor.RunBackup(differential).Error);
			Assert.Equal(new[] { RevBackupType.Full, RevBackupType.Full, RevBackupType.Differential }, StorageFile.ReadInfo(file).Revisions.Select(r => r.BackupType).ToArray());
		}
	}
}
