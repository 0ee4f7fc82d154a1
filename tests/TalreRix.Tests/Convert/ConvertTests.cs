using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.Converter;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Restoring;
using TalreRix.StorageSharedTypes;
using TalreRix.Tests.Dashboard;
using Xunit;

namespace TalreRix.Tests.Convert
{
	/// <summary>
	/// Revisions of a file made by the agent's backup (the dashboard tests' registered stand-in)
	/// converted to native SQL Server backups, which the stand-in restores.
	/// </summary>
	public class ConvertTests : IDisposable
	{
		readonly DashboardTests _Registered = new DashboardTests();
		readonly string _File;

		/// <summary>
		/// Two backups of master appended to one compressed and encrypted file.
		/// </summary>
		public ConvertTests()
		{
			_File = Path.Combine(_Registered._Setup._Folder, "master.talrerix");
			var settings = new RunBackupSettings { SqlServerName = _Registered._Server.SqlServerInfo.Name, DatabaseName = "master", FileName = _File, BackupType = RevBackupType.Full };
			settings.Compress = settings.Encrypt = true;
			settings.Passphrase = "pass";
			var executor = _Registered._Store.LocalAgent.QueryExecutor;
			Assert.Null(executor.RunBackup(settings).Error);
			// The names below differ by the backup's time (HHmmss).
			System.Threading.Thread.Sleep(1100);
			Assert.Null(executor.RunBackup(settings).Error);
		}

		public void Dispose()
		{
			_Registered.Dispose();
		}

		ConfigurationConvert Config(string template, string passphrase)
		{
			return new ConfigurationConvert
			{
				OperationType = OperationType.Convert,
				StorageFile = _File,
				BackupFilenameTemplate = template,
				PassPhrase = passphrase,
				RevisionSet = new[] { new RevisionIntKey(null, 1), new RevisionIntKey(null, 2) }
			};
		}

		/// <summary>
		/// Both revisions become .bak files named by the template, through the wizard's data and
		/// ConsoleFsAdapterForRestore as the convert wizards run them; one restores on the
		/// stand-in under a new name.
		/// </summary>
		[Fact]
		public void RevisionsBecomeBackupsTheServerRestores()
		{
			string folder = Path.Combine(_Registered._Setup._Folder, "native");
			var data = new ConvertWizardData(_File, Guid.Empty, "pass");
			using (var form = new Form())
			{
				data.SetParentForm(form);
				data.Convert(Config(Path.Combine(folder, "%DATABASE%_%TYPE%_%AGENT%_%TIME%"), "pass"), folder);
			}
			Assert.Equal(string.Empty, data.ErrorMessage);

			string[] backups = Directory.GetFiles(folder).OrderBy(f => f).ToArray();
			Assert.Equal(2, backups.Length);
			Assert.All(backups, f => Assert.StartsWith("master_Full_" + Environment.MachineName, Path.GetFileName(f)));
			Assert.All(backups, f => Assert.EndsWith(".bak", f));

			using (var connection = new SqlConnection(_Registered._Server.SqlServerInfo.GetConnectionString()))
			{
				connection.Open();
				var restore = new SqlCommand("RESTORE DATABASE [Converted] FROM DISK = @file", connection);
				restore.Parameters.AddWithValue("@file", backups[1]);
				restore.ExecuteNonQuery();
				var count = new SqlCommand("SELECT name FROM sys.databases WHERE name = @name", connection);
				count.Parameters.AddWithValue("@name", "Converted");
				Assert.Equal("Converted", count.ExecuteScalar());
			}
		}

		/// <summary>
		/// A wrong passphrase, or a folder that can't be written, fails each revision and writes
		/// nothing; the answer holds the failures, which the adapter shows.
		/// </summary>
		[Fact]
		public void AWrongPassphraseOrAnUnwritableFolderConvertsNothing()
		{
			string folder = Path.Combine(_Registered._Setup._Folder, "native");
			Directory.CreateDirectory(folder);
			var errors = new RestoreStarter().Convert(Config(Path.Combine(folder, "%TIME%"), "wrong"));
			Assert.Equal(2, errors.Count);
			Assert.All(errors, e => Assert.IsType<WrongPassphraseException>(e));
			Assert.Empty(Directory.GetFiles(folder));

			Assert.Equal(2, new RestoreStarter().Convert(Config(Path.Combine("/proc", "%TIME%"), "pass")).Count);
			Assert.NotEqual(string.Empty, IoWorker.CanCreateFolder("/proc/talrerix/native", true));
		}
	}
}
