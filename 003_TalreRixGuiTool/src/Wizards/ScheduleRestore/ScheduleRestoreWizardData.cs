using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Wizard;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore
{
	/// <summary>
	/// The scheduled restore task the wizard makes or edits (Parameters), for the SQL Server whose
	/// agent keeps and runs it (SqlServerActor), and what its pages read from the agent.
	/// </summary>
	public class ScheduleRestoreWizardData
	{
		public readonly SqlServerItem SqlServerActor;

		public readonly ScheduledRestoreTask Parameters;

		/// <summary>
		/// The cloud databases checked on the cloud page, by id.
		/// </summary>
		public Dictionary<int, CheckedCloudDb> SelectedDatabases = new Dictionary<int, CheckedCloudDb>();

		/// <summary>
		/// The SQL Servers with revisions in the cloud storage, read once by the cloud page.
		/// </summary>
		public UmsSqlServerInfo[] Uploads_SqlServers;

		/// <summary>
		/// The agent's FTP locations, read once by the FTP page.
		/// </summary>
		public UploadLocationInfo[] FtpLocations;

		/// <summary>
		/// A new task (task null) restores into new databases named after the backed up ones, once
		/// a day at the next full hour; an edited task is a copy of the one given.
		/// </summary>
		public ScheduleRestoreWizardData(SqlServerItem sqlServer, ScheduledRestoreTask task)
		{
			SqlServerActor = sqlServer;
			if (task != null)
				Parameters = SharedLocalBLL.Utils.XmlText.FromXml<ScheduledRestoreTask>(SharedLocalBLL.Utils.XmlText.ToXml(task));
			else
			{
				Parameters = new ScheduledRestoreTask { StartTimeTicks = TimeSpan.FromHours(DateTime.Now.Hour + 1 == 24 ? 0 : DateTime.Now.Hour + 1).Ticks };
				Parameters.Target.Database = "%DB_restored";
			}
			Parameters.Target.Instance = sqlServer.SqlServerInfo.Name;
		}

		public IServiceManager_10 Executor
		{
			get { return SqlServerActor.Agent.QueryExecutor; }
		}

		public IUmsRevBrowser CreateRevBrowser()
		{
			return new UmsRevBrowser_Console(Executor);
		}

		/// <summary>
		/// A folder of the agent's computer chosen in its folder dialog; null when none is chosen.
		/// </summary>
		public string SelectFolderForWrite(Form owner, string title, bool allowNetwork, string currentFolder)
		{
			string folder = new AgentFsAdapterForRestore(SqlServerActor, owner).BrowseForFolder(currentFolder, title, allowNetwork, false);
			return folder == currentFolder ? null : folder;
		}

		/// <summary>
		/// The database files shown for the chosen cloud databases are read again once the choice
		/// changes.
		/// </summary>
		public void ResetDataFilesPreview()
		{
			DataFilesPreview = null;
		}

		public UmsForAgent.DbDataFilesInfo[] DataFilesPreview;

		/// <summary>
		/// Why the passphrase does not open the revision files of the chosen databases in the
		/// source folder (each file's header keeps its passphrase's hash); null where it opens them
		/// all, or the folder can't be read.
		/// </summary>
		public string CheckFolderPassphrase()
		{
			var content = Executor.GetFolderContent(Parameters.SourceFolder, TransFileSystemItemType.File, string.Empty, false);
			if (!string.IsNullOrEmpty(content.Error))
				return content.Error;
			var refused = new List<string>();
			foreach (var item in content.Value.Items ?? new TransFileSystemItem[0])
			{
				if (!item.Name.EndsWith("." + StorageFile.Extension, StringComparison.OrdinalIgnoreCase))
					continue;
				var info = Executor.GetRevFileInfo(Path.Combine(Parameters.SourceFolder, item.Name), Guid.Empty);
				if (!string.IsNullOrEmpty(info.Error) || info.Value.RevInfo.StorageInfo == null)
					continue;
				var header = info.Value.RevInfo.StorageInfo;
				if (Parameters.Databases.Length > 0 && !Parameters.Databases.Contains(header.Database, StringComparer.OrdinalIgnoreCase))
					continue;
				bool encrypted = (header.ChainNodes & SharedTypes.Storage.StorageChainNodes.Encryption) != 0;
				if (encrypted && !StorageInfo.IsValidPassphrase(Parameters.Passphrase, header.PassPhrase))
					refused.Add(item.Name);
			}
			Parameters.NeedDecrypt = !string.IsNullOrEmpty(Parameters.Passphrase);
			return refused.Count == 0 ? null : string.Format("The passphrase does not open {0}.", string.Join(", ", refused.ToArray()));
		}

		/// <summary>
		/// The agent keeps the task; answers the error to show, or null.
		/// </summary>
		public string Save()
		{
			var result = Executor.SaveScheduledRestoreTask(Parameters);
			if (!string.IsNullOrEmpty(result.Error))
				return result.Error;
			Parameters.Id = result.Value;
			return null;
		}

		public string BuildSummaryInfo()
		{
			var text = new StringBuilder();
			text.AppendLine("Restore: " + Parameters.GetSourceText());
			if (Parameters.SourceType != RevSourceType.Folder)
				text.AppendLine("Download to: " + Parameters.DownloadTargetFolder);
			text.AppendLine(string.Format("Into: {0} on {1}", Parameters.Target.Database, Parameters.Target.Instance));
			text.AppendLine("Recovery: " + Parameters.RestoringSettings.RecoveryMode + (Parameters.RestoringSettings.Replace ? ", replacing the database" : string.Empty));
			var start = new TimeSpan(Parameters.StartTimeTicks);
			text.AppendLine(Parameters.Frequency > 0
				? string.Format("Runs: every {0} {1} from {2:hh\\:mm}", Parameters.Frequency, ScenarioMeasures[Parameters.Measure], start)
				: string.Format("Runs: daily at {0:hh\\:mm}", start));
			if (!Parameters.Enabled)
				text.AppendLine("The task is disabled.");
			return text.ToString();
		}

		/// <summary>
		/// The names of a list separated by commas or semicolons.
		/// </summary>
		public static string[] SplitNames(string text)
		{
			return (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
		}

		/// <summary>
		/// An FTP location as the FTP page lists it.
		/// </summary>
		public class FtpLocationItem
		{
			public readonly UploadLocationInfo Location;

			public FtpLocationItem(UploadLocationInfo location)
			{
				Location = location;
			}

			public override string ToString()
			{
				var ftp = BaseUploadStorage.CreateFrom(Location.Id, Location.Type, Location.XmlParameters) as FtpUploadStorage;
				return ftp == null ? Location.Id.ToString() : string.Format("{0}:{1}/{2}", ftp.Host, ftp.Port, (ftp.Folder ?? string.Empty).TrimStart('/'));
			}
		}

		/// <summary>
		/// The measures of the task's frequency, as ScheduleTimeRule numbers them.
		/// </summary>
		public static readonly string[] ScenarioMeasures = { "minutes", "hours", "days" };
	}
}
