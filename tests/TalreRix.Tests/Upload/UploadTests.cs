/*
 * Integration tests for uploading backup revisions to FTP locations, each test instance starting a
 * local pyftpdlib server on its own port. UploadTests builds on a registered agent from
 * DashboardTests and drives it through its query executor. Through it they test, save and remove
 * locations, run a backup to several locations, and check the wizard's expiration settings in the
 * settings database; they also call UploadWorker.GetExpired directly. UploadExpirationTests
 * instead points the data folder variable at a temporary folder, fills a SettingsStorage itself
 * and calls UploadWorker.UploadQueued after each queued revision. Both classes kill the FTP
 * process first on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.Uploading;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.GuiTool.Wizards.Views;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using TalreRix.Tests.Gui;
using TalreRix.Tests.Register;
using Xunit;

namespace TalreRix.Tests.Upload
{
	/// <summary>
	/// Uploads through the agent under mono-service (the registration tests' stand-in and agent)
	/// to Debian's pyftpdlib on a free port, with one login.
	/// </summary>
	public class UploadTests : IDisposable
	{
		/// <summary>
		/// The one account every pyftpdlib instance here accepts; Location("wrong") keeps this
		/// login with another password to get a refused login.
		/// </summary>
		internal const string FtpLogin = "uploader", FtpPassword = "Ftp-Pass1";

		internal readonly DashboardTests _Registered = new DashboardTests();
		readonly RegistrationTests _Setup;
		internal readonly IServiceManager_10 _Executor;
		/// <summary>
		/// A free port per instance, so each test gets its own FTP server.
		/// </summary>
		readonly int _FtpPort = AgentConnectorTests.FreePort();
		internal readonly string _FtpFolder;
		readonly Process _Ftp;

		public UploadTests()
		{
			_Setup = _Registered._Setup;
			_Executor = _Registered._Store.LocalAgent.QueryExecutor;
			_FtpFolder = Path.Combine(_Setup._Folder, "ftp");
			Directory.CreateDirectory(_FtpFolder);
			_Ftp = StartFtp(_FtpFolder, _FtpPort);
		}

		/// <summary>
		/// pyftpdlib serving the folder to the one login, once it listens.
		/// </summary>
		internal static Process StartFtp(string folder, int port)
		{
			var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m pyftpdlib -i 127.0.0.1 -p {0} -u {1} -P {2} -w -d \"{3}\"",
				port, FtpLogin, FtpPassword, folder)) { UseShellExecute = false, RedirectStandardError = true });
			// The process starts before it listens, so this polls until a TCP connection succeeds;
			// otherwise the first call could be refused.
			DashboardTests.WaitFor(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
			return ftp;
		}

		public void Dispose()
		{
			// Kill and WaitForExit release the port and folder before the registered setup is
			// disposed.
			_Ftp.Kill();
			_Ftp.WaitForExit();
			_Ftp.Dispose();
			_Registered.Dispose();
		}

		internal FtpUploadStorage Location(string password)
		{
			return Location(_FtpPort, password);
		}

		internal static FtpUploadStorage Location(int port, string password)
		{
			// Every location uploads into a "backups" subfolder of the served folder.
			return new FtpUploadStorage { Host = "127.0.0.1", Port = port, Folder = "backups", Login = FtpLogin, Password = password };
		}

		internal int Save(FtpUploadStorage location)
		{
			Assert.Null(_Executor.SaveUploadLocation(location.PackInfo()).Error);
			// Takes the largest id as the one just saved, relying on new locations getting higher
			// ids than existing ones.
			return _Executor.GetUploadLocations().Value.Max(x => x.Id);
		}

		[Fact]
		public void ARefusedLoginFailsTheTestWithTheServersMessageAndTheRightOneIsSavedAndListed()
		{
			// 530 is the FTP reply for a refused login; the test passes the server's message
			// through in Error.
			Assert.Contains("530", _Executor.TestUploadLocation(Location("wrong").PackInfo()).Error);
			Assert.Null(_Executor.TestUploadLocation(Location(FtpPassword).PackInfo()).Error);
			// A successful test creates the location's folder on the server.
			Assert.True(Directory.Exists(Path.Combine(_FtpFolder, "backups")));

			int id = Save(Location(FtpPassword));
			// The listed entry carries only XmlParameters, so it is rebuilt into an
			// FtpUploadStorage to check the port survived saving.
			var listed = (FtpUploadStorage)BaseUploadStorage.CreateFrom(id, UploadStorageType.Ftp, _Executor.GetUploadLocations().Value.Single(x => x.Type == UploadStorageType.Ftp).XmlParameters);
			Assert.Equal(_FtpPort, listed.Port);

			Assert.Null(_Executor.RemoveUploadLocation(id).Error);
			// After removal only the cloud location remains listed.
			Assert.Equal(UploadStorageType.SqlCloud, _Executor.GetUploadLocations().Value.Single().Type);
		}

		[Fact]
		public void ABackupGoesToItsFtpLocationTheCloudRefusesAnAgentNeverActivatedAndFailedUploadsAreSkipped()
		{
			int good = Save(Location(FtpPassword)), refused = Save(Location("wrong"));
			string file = Path.Combine(_Setup._Folder, "master.talrerix");
			Assert.Null(_Executor.RunBackup(new RunBackupSettings { SqlServerName = _Registered._Server.SqlServerInfo.Name, DatabaseName = "master",
				FileName = file, BackupType = RevBackupType.Full, UploadLocationIds = new[] { good, refused, RevisionUploader.CloudLocationId } }).Error);
			var guid = _Executor.GetRevisionHistory(_Registered._Server.SqlServerInfo.Name, "master", new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow)).Value.Single().Guid;

			Func<UploadStatus[]> states = () => _Executor.GetInfoForViewDetails(file, guid).Value.Revision.UploadLocations.Select(x => x.UploadStatus).ToArray();
			// Statuses follow the order the ids were given: the good FTP location, the refused
			// one, then the cloud.
			DashboardTests.WaitFor(() => states().SequenceEqual(new[] { UploadStatus.Success, UploadStatus.Failed, UploadStatus.Failed }));
			// The copy is named database, underscore, revision guid in N format, and must match
			// the local file byte for byte.
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(_FtpFolder, "backups", "master_" + guid.ToString("N") + ".talrerix")));

			// The range ends a minute ahead so errors logged just now fall inside it.
			var errors = _Executor.GetErrors(_Registered._Server.SqlServerInfo.Name, "master", new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddMinutes(1))).Value;
			Assert.Contains(errors, e => e.Area == UploadWorker.ErrorArea && e.Severity == EventsType.Warning && e.Message.Contains("530"));

			Assert.Null(_Executor.SkipRevisionUpload(guid).Error);
			// Skipping changes only the failed uploads; the successful one stays Success.
			Assert.Equal(new[] { UploadStatus.Success, UploadStatus.Skipped, UploadStatus.Skipped }, states());
		}

		/// <summary>
		/// The period chosen for a location on the backup wizard's upload page (its location item)
		/// is queued with the revision's upload, where the upload worker reads it.
		/// </summary>
		[Fact]
		public void TheExpirationPeriodChosenInTheBackupWizardReachesTheAgentsUploadQueue()
		{
			int id = Save(Location(FtpPassword));
			var data = new BackupWizardData(null, _Registered._Store, _Registered._Server, "master") { RevisionFileName = Path.Combine(_Setup._Folder, "wizard.talrerix"), ConnectionSettings = new ConnectionSettings { Database = "master" } };
			data.GetUploadSettings();
			var item = new UploadLocationItem(data.UploadLocationData.Single(x => x.LocationId == id)) { CheckedState = true };
			item.InitExpirationControl(true, 7, 1);
			Assert.Null(data.RunBackup().Error);

			var guid = _Executor.GetRevisionHistory(_Registered._Server.SqlServerInfo.Name, "master", new HistoryRange(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow)).Value.Single().Guid;
			// Reads the agent's settings database directly to see what RunBackup queued for the
			// revision.
			using (var connection = SqliteStorage.OpenConnection(SettingsStorage.GetDefaultFileName()))
			using (var command = new SqliteCommand("SELECT LocationId, ExpireInDays, ExpireLength FROM Rev2UploadLocations WHERE RevisionGuid = @guid", connection))
			{
				command.Parameters.AddWithValue("@guid", guid.ToString());
				using (var reader = command.ExecuteReader())
				{
					Assert.True(reader.Read());
					// One row only: the checked location, with ExpireInDays true and length 7 as
					// set by InitExpirationControl.
					Assert.Equal(new object[] { id, true, 7 }, new object[] { reader.GetInt32(0), reader.GetBoolean(1), reader.GetInt32(2) });
					Assert.False(reader.Read());
				}
			}
		}

		[Fact]
		public void CopiesExpireAfterTheirDaysOrBehindTheNewestFullBackups()
		{
			var now = DateTime.UtcNow;
			Func<int, RevBackupType, QueuedUpload> copy = (days, type) => new QueuedUpload { StartCreateUtc = now.AddDays(-days), BackupType = type };
			// newest first: a log, the newest full, a differential, the full before, the oldest full
			var copies = new[] { copy(1, RevBackupType.TransactionLog), copy(2, RevBackupType.Full), copy(3, RevBackupType.Differential),
				copy(5, RevBackupType.Full), copy(9, RevBackupType.Full) };

			// By days with 4, copies older than four days expire: the fulls at 5 and 9 days.
			Assert.Equal(copies.Skip(3), UploadWorker.GetExpired(copies, true, 4, now));
			// By count with 2, the fulls at 2 and 5 days are kept and only what is older than the
			// second, the full at 9 days, expires.
			Assert.Equal(copies.Skip(4), UploadWorker.GetExpired(copies, false, 2, now));
			// Keeping one full, everything older than the 2-day full expires, the differential
			// included; the newer log stays.
			Assert.Equal(copies.Skip(2), UploadWorker.GetExpired(copies, false, 1, now));
			// A length of zero expires nothing.
			Assert.Empty(UploadWorker.GetExpired(copies, true, 0, now));
		}
	}

	/// <summary>
	/// The upload worker of the agent's code run here on a storage of its own (no agent runs on
	/// it), uploading to pyftpdlib.
	/// </summary>
	[Collection("Process environment")]
	public class UploadExpirationTests : IDisposable
	{
		/// <summary>
		/// A fresh folder per instance, deleted with its contents on Dispose.
		/// </summary>
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-upload-tests-" + Guid.NewGuid());
		readonly int _FtpPort = AgentConnectorTests.FreePort();
		readonly Process _Ftp;

		public UploadExpirationTests()
		{
			Directory.CreateDirectory(Path.Combine(_Folder, "ftp"));
			// Sets the data folder variable for the whole process; the collection keeps other
			// tests that set it from running alongside.
			Environment.SetEnvironmentVariable(TalreRix.RepositoryBLL.AppInfo.DataFolderVariable, _Folder);
			_Ftp = UploadTests.StartFtp(Path.Combine(_Folder, "ftp"), _FtpPort);
		}

		public void Dispose()
		{
			_Ftp.Kill();
			_Ftp.WaitForExit();
			_Ftp.Dispose();
			Environment.SetEnvironmentVariable(TalreRix.RepositoryBLL.AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		/// <summary>
		/// Each backup set kept to two: the third full backup's upload removes the first copy.
		/// </summary>
		[Fact]
		public void AnUploadRemovesTheCopiesItsExpirationPeriodOutlived()
		{
			var storage = SettingsStorage.Open();
			int server = storage.SqlServers.Add(new SqlServerInfo { Name = "expiration-test" });
			int location = storage.UploadLocations.Save(UploadTests.Location(_FtpPort, "Ftp-Pass1").PackInfo());
			var revisions = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
			for (int i = 0; i < revisions.Length; i++)
			{
				// Each revision reuses one local path with new content, so each upload sends
				// different text.
				string file = Path.Combine(_Folder, "db.talrerix");
				File.WriteAllText(file, "backup " + i);
				// Start times 3, 2 and 1 days ago give the revisions their age order for the count
				// rule.
				storage.RevRegistrator.Add(server, new TransRevisionInfo { Guid = revisions[i], Database = "db", FileName = file, BackupType = RevBackupType.Full, StartCreateUtc = DateTime.UtcNow.AddDays(i - 3) });
				storage.RevRegistrator.SetResult(revisions[i], RevRegistrator.StatusSuccess, 0, 0);
				// Queued with false and 2, keeping two full backups; UploadQueued uploads it
				// before the next revision is added.
				storage.Uploads.Queue(revisions[i], location, false, 2);
				UploadWorker.UploadQueued(storage);
			}

			// Files are ordered by the revision guid they contain, so the check does not depend on
			// directory listing order.
			Assert.Equal(revisions.Skip(1).Select(g => "db_" + g.ToString("N") + ".talrerix"),
				Directory.GetFiles(Path.Combine(_Folder, "ftp", "backups")).Select(Path.GetFileName).OrderBy(n => Array.FindIndex(revisions, g => n.Contains(g.ToString("N")))));
			// The expired copy's upload record goes too, not just its file.
			Assert.Empty(storage.RevRegistrator.GetUploads(revisions[0]));
			Assert.Equal(UploadStatus.Success, storage.RevRegistrator.GetUploads(revisions[2]).Single().UploadStatus);
		}
	}
}
