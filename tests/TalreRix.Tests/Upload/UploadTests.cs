using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.Uploading;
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
		internal const string FtpLogin = "uploader", FtpPassword = "Ftp-Pass1";

		internal readonly DashboardTests _Registered = new DashboardTests();
		readonly RegistrationTests _Setup;
		internal readonly IServiceManager_10 _Executor;
		readonly int _FtpPort = AgentConnectorTests.FreePort();
		internal readonly string _FtpFolder;
		readonly Process _Ftp;

		public UploadTests()
		{
			_Setup = _Registered._Setup;
			_Executor = _Registered._Store.LocalAgent.QueryExecutor;
			_FtpFolder = Path.Combine(_Setup._Folder, "ftp");
			Directory.CreateDirectory(_FtpFolder);
			_Ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m pyftpdlib -i 127.0.0.1 -p {0} -u {1} -P {2} -w -d \"{3}\"",
				_FtpPort, FtpLogin, FtpPassword, _FtpFolder)) { UseShellExecute = false, RedirectStandardError = true });
			DashboardTests.WaitFor(() => { try { new TcpClient("127.0.0.1", _FtpPort).Close(); return true; } catch (SocketException) { return false; } });
		}

		public void Dispose()
		{
			_Ftp.Kill();
			_Ftp.Dispose();
			_Registered.Dispose();
		}

		internal FtpUploadStorage Location(string password)
		{
			return new FtpUploadStorage { Host = "127.0.0.1", Port = _FtpPort, Folder = "backups", Login = FtpLogin, Password = password };
		}

		internal int Save(FtpUploadStorage location)
		{
			Assert.Null(_Executor.SaveUploadLocation(location.PackInfo()).Error);
			return _Executor.GetUploadLocations().Value.Max(x => x.Id);
		}

		[Fact]
		public void ARefusedLoginFailsTheTestWithTheServersMessageAndTheRightOneIsSavedAndListed()
		{
			Assert.Contains("530", _Executor.TestUploadLocation(Location("wrong").PackInfo()).Error);
			Assert.Null(_Executor.TestUploadLocation(Location(FtpPassword).PackInfo()).Error);
			Assert.True(Directory.Exists(Path.Combine(_FtpFolder, "backups")));

			int id = Save(Location(FtpPassword));
			var listed = (FtpUploadStorage)BaseUploadStorage.CreateFrom(id, UploadStorageType.Ftp, _Executor.GetUploadLocations().Value.Single().XmlParameters);
			Assert.Equal(_FtpPort, listed.Port);

			Assert.Null(_Executor.RemoveUploadLocation(id).Error);
			Assert.Empty(_Executor.GetUploadLocations().Value);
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
			DashboardTests.WaitFor(() => states().SequenceEqual(new[] { UploadStatus.Success, UploadStatus.Failed, UploadStatus.Failed }));
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(_FtpFolder, "backups", "master_" + guid.ToString("N") + ".talrerix")));

			Assert.Null(_Executor.SkipRevisionUpload(guid).Error);
			Assert.Equal(new[] { UploadStatus.Success, UploadStatus.Skipped, UploadStatus.Skipped }, states());
		}

		[Fact]
		public void CopiesExpireAfterTheirDaysOrBehindTheNewestFullBackups()
		{
			var now = DateTime.UtcNow;
			Func<int, RevBackupType, QueuedUpload> copy = (days, type) => new QueuedUpload { StartCreateUtc = now.AddDays(-days), BackupType = type };
			// newest first: a log, the newest full, a differential, the full before, the oldest full
			var copies = new[] { copy(1, RevBackupType.TransactionLog), copy(2, RevBackupType.Full), copy(3, RevBackupType.Differential),
				copy(5, RevBackupType.Full), copy(9, RevBackupType.Full) };

			Assert.Equal(copies.Skip(3), UploadWorker.GetExpired(copies, true, 4, now));
			Assert.Equal(copies.Skip(4), UploadWorker.GetExpired(copies, false, 2, now));
			Assert.Equal(copies.Skip(2), UploadWorker.GetExpired(copies, false, 1, now));
			Assert.Empty(UploadWorker.GetExpired(copies, true, 0, now));
		}
	}
}
