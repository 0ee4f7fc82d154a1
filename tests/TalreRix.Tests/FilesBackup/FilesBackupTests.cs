using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.AgentBLL.FilesBackup;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.Tests.Dashboard;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.Tests.Gui;
using Xunit;

namespace TalreRix.Tests.FilesBackup
{
	/// <summary>
	/// The agent's files backup and files download workers (in this process, with their own data
	/// folder) against the cloud stand-in (built beside the tests) on a free port. The account
	/// state is written into the agent's storage as activation stores it.
	/// </summary>
	public class FilesBackupTests : IDisposable
	{
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-files-tests-" + Guid.NewGuid());
		readonly int _Port = AgentConnectorTests.FreePort();
		readonly Process _StandIn;
		readonly string _Data;
		readonly FileSetTask _Task;

		string ServiceUrl
		{
			get { return string.Format("http://127.0.0.1:{0}/AuthenticationService.asmx", _Port); }
		}

		public FilesBackupTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			SettingsStorage.Open();
			SettingsStorageFU.Open();
			_StandIn = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudStandIn.exe"), _Port, Path.Combine(_Folder, "cloud")))
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_StandIn.StandardOutput.ReadLine();

			_Data = Path.Combine(_Folder, "data");
			Directory.CreateDirectory(Path.Combine(_Data, "sub"));
			File.WriteAllText(Path.Combine(_Data, "a.txt"), "first file");
			File.WriteAllText(Path.Combine(_Data, "b.txt"), "second file");
			File.WriteAllText(Path.Combine(_Data, "sub", "c.txt"), "third file");
			// The job's paths as the agent's file tree gives them: '\'-separated below the root.
			_Task = new FileSetTask { Template = TreePath(_Data) + ";", RescanPeriod = 1, RescanPeriodType = PeriodType.Hour, Compress = true, Passphrase = "Files-Pass1", ExpireAfterDays = 7 };
		}

		public void Dispose()
		{
			_StandIn.Kill();
			_StandIn.WaitForExit();
			_StandIn.Dispose();
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			try
			{
				Directory.Delete(_Folder, true);
			}
			catch (IOException)
			{
				// The storages' SQLite files of this process may still be closing.
				Thread.Sleep(1000);
				Directory.Delete(_Folder, true);
			}
		}

		static string TreePath(string localPath)
		{
			return Path.DirectorySeparatorChar == '\\' ? localPath : "/\\" + localPath.TrimStart('/').Replace('/', '\\');
		}

		FilesUploader Uploader()
		{
			return new FilesUploader(ServiceUrl, new ErrorManager(new IErrorListener[0]));
		}

		/// <summary>
		/// The download job as the agent starts it, followed to its end.
		/// </summary>
		FileDownloadStatusInfo Download(string target, OverwriteFilesVariant rule, string passphrase)
		{
			new FilesDownloader(ServiceUrl, new ErrorManager(new IErrorListener[0])).Start(new DownloadFileSetTask
			{
				AgentId = SettingsStorage.Inst.Configuration.AgentID.GetValue(), ItemIds = new[] { TreePath(_Data) }, Passphrase = passphrase,
				TargetFolder = target, TruncatedPath = DownloadFileSetTask.GetCommonAncestor(new[] { TreePath(_Data) }), OverwriteFilesMode = rule
			});
			var status = FilesDownloader.GetStatus();
			for (int i = 0; i < 100 && (status.Task.Status == DownloadFileSetTaskStatus.Pending || status.Task.Status == DownloadFileSetTaskStatus.Downloading); i++)
				Thread.Sleep(100);
			return status;
		}

		[Fact]
		public void NewFilesAreUploadedAndAChangedOneAgainAsANewVersion()
		{
			// An agent never activated has no file storage.
			Assert.Throws<KnownException>(() => Uploader().Upload(_Task));

			DashboardTests.SetAccountState(101, "7");
			Assert.Equal(3, Uploader().Upload(_Task));
			Assert.Equal(0, Uploader().Upload(_Task));

			File.WriteAllText(Path.Combine(_Data, "b.txt"), "second file, changed");
			File.SetLastWriteTimeUtc(Path.Combine(_Data, "b.txt"), DateTime.UtcNow.AddMinutes(1));
			Assert.Equal(1, Uploader().Upload(_Task));

			var agent = SettingsStorage.Inst.Configuration.AgentID.GetValue().ToString();
			var versions = File.ReadAllLines(Path.Combine(_Folder, "cloud", "files", agent, "versions.txt"));
			Assert.Equal(4, versions.Length);
			Assert.Equal(2, versions.Count(x => x.StartsWith(TreePath(Path.Combine(_Data, "b.txt")) + "\t")));
			// What the agent kept as uploaded: three files of the changed sizes.
			var uploaded = SettingsStorageFU.Inst.FileBackup.GetUploaded();
			Assert.Equal(3, uploaded.Count);
			Assert.Equal(new FileInfo(Path.Combine(_Data, "b.txt")).Length, uploaded[TreePath(Path.Combine(_Data, "b.txt"))].Size);
		}

		/// <summary>
		/// Files downloaded over themselves (their original location, Overwrite) are the versions
		/// kept: the next scan uploads none of them again.
		/// </summary>
		[Fact]
		public void FilesDownloadedOverTheOriginalsAreNotUploadedAgain()
		{
			DashboardTests.SetAccountState(101, "7");
			Assert.Equal(3, Uploader().Upload(_Task));
			Assert.Equal(DownloadFileSetTaskStatus.Completed, Download(null, OverwriteFilesVariant.Overwrite, _Task.Passphrase).Task.Status);
			Assert.Equal(0, Uploader().Upload(_Task));
		}

		[Fact]
		public void TheDownloadKeepsOrOverwritesAnExistingFileAsItsRuleSays()
		{
			DashboardTests.SetAccountState(101, "7");
			Uploader().Upload(_Task);
			string target = Path.Combine(_Folder, "restored");
			Directory.CreateDirectory(Path.Combine(target, "data"));
			File.WriteAllText(Path.Combine(target, "data", "a.txt"), "kept");

			Assert.Throws<KnownException>(() => Download(target, OverwriteFilesVariant.Overwrite, "wrong"));
			Assert.Equal("kept", File.ReadAllText(Path.Combine(target, "data", "a.txt")));

			var status = Download(target, OverwriteFilesVariant.KeepExisting, _Task.Passphrase);
			Assert.Equal(DownloadFileSetTaskStatus.Completed, status.Task.Status);
			Assert.Equal(3, status.CompletedFiles);
			Assert.Equal("kept", File.ReadAllText(Path.Combine(target, "data", "a.txt")));
			Assert.Equal("third file", File.ReadAllText(Path.Combine(target, "data", "sub", "c.txt")));

			Download(target, OverwriteFilesVariant.Overwrite, _Task.Passphrase);
			Assert.Equal("first file", File.ReadAllText(Path.Combine(target, "data", "a.txt")));
		}
	}
}
