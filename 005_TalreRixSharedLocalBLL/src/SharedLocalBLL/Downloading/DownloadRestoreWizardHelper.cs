using System;
using System.Collections.Generic;
using System.IO;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Restoring;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// The restore and download wizards' checks against the target SQL Server and disk, run where
	/// the restore runs (the agent, or the GUI without one).
	/// </summary>
	public class DownloadRestoreWizardHelper
	{
		/// <summary>
		/// Value is why the restore can't run with these options (as SQL Server would refuse it),
		/// or empty.
		/// </summary>
		public ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
		{
			var result = new ServiceQueryResult<string> { Value = string.Empty };
			if (string.IsNullOrEmpty(connectionSettings.Database))
			{
				result.Value = "Please specify the name of the database to restore.";
				return result;
			}
			result.Value = restoringSettings.ValidateAdvancedOptions();
			if (!string.IsNullOrEmpty(result.Value))
				return result;
			var targets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var file in restoringSettings.DataFiles ?? new BackupFileInfoForRestore[0])
				if (!string.IsNullOrEmpty(file.TargetPath) && !targets.Add(file.TargetPath))
				{
					result.Value = string.Format("The {0} file is given for more than one database file.", file.TargetPath);
					return result;
				}
			var existing = GetDbPropertiesForRestoring(connectionSettings).Value;
			if (existing != null && !restoringSettings.Replace && existing.State != DatabaseState.Restoring)
				result.Value = string.Format("The {0} database already exists on the {1} SQL Server. Choose to overwrite the existing database (WITH REPLACE) to restore over it.",
					existing.Name, connectionSettings.Instance);
			return result;
		}

		/// <summary>
		/// The target database as its server reports it now; Value is null when there is none.
		/// </summary>
		public ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings)
		{
			var master = new ConnectionSettings { Instance = connectionSettings.Instance, Database = "master", OwnAuth = connectionSettings.OwnAuth, Login = connectionSettings.Login, Password = connectionSettings.Password };
			using (var adapter = RestoreStarter.OpenAdapter(master))
				foreach (var db in adapter.GetDbListWithProperties())
					if (string.Equals(db.Name, connectionSettings.Database, StringComparison.OrdinalIgnoreCase))
						return new ServiceQueryResult<LiveDbProperties> { Value = db };
			return new ServiceQueryResult<LiveDbProperties>();
		}

		/// <summary>
		/// Value is why files can't be saved to the folder, or empty.
		/// </summary>
		public ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder)
		{
			var result = new ServiceQueryResult<string> { Value = string.Empty };
			try
			{
				Directory.CreateDirectory(folder);
				var probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
				File.WriteAllText(probe, string.Empty);
				File.Delete(probe);
			}
			catch (Exception ex)
			{
				result.Value = string.Format("Files can't be saved to the {0} folder: {1}", folder, ex.Message);
			}
			return result;
		}
	}
}
