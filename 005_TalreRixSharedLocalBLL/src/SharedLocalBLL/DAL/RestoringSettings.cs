using System;
using System.IO;
using TalreRix.SharedLocalBLL;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The options of RESTORE DATABASE: where each file goes, replace, the recovery state, and
	/// what the restore wizard and the restore options dialog keep beside them.
	/// </summary>
	[Serializable]
	public class RestoringSettings
	{
		public BackupFileInfoForRestore[] DataFiles;

		public bool Replace;

		public RestoreRecoveryType RecoveryMode;

		public string StandbyFile;

		public bool KeepReplication;

		public bool RestrictedUser;

		public bool RestoreSingleRevision;

		/// <summary>
		/// The files are renamed after the target database; on unless unticked, whatever the source.
		/// </summary>
		public bool ChangeFilenamesWithDbName;

		public string OriginalDatabaseName;

		public RestoringSettings()
		{
			DataFiles = new BackupFileInfoForRestore[0];
			RecoveryMode = RestoreRecoveryType.WithRecovery;
			StandbyFile = string.Empty;
			ChangeFilenamesWithDbName = true;
		}

		public RestoringSettings(RestoringSettings other)
		{
			DataFiles = other.DataFiles == null ? new BackupFileInfoForRestore[0] : (BackupFileInfoForRestore[])other.DataFiles.Clone();
			Replace = other.Replace;
			RecoveryMode = other.RecoveryMode;
			StandbyFile = other.StandbyFile;
			KeepReplication = other.KeepReplication;
			RestrictedUser = other.RestrictedUser;
			RestoreSingleRevision = other.RestoreSingleRevision;
			ChangeFilenamesWithDbName = other.ChangeFilenamesWithDbName;
			OriginalDatabaseName = other.OriginalDatabaseName;
		}

		/// <summary>
		/// Renaming is offered only where the backup's files are known and its database's name is
		/// part of their names; Value2 says why it is not.
		/// </summary>
		public Pair<bool, string> GetRenameFilesOptionContent()
		{
			if (DataFiles == null || DataFiles.Length == 0)
				return new Pair<bool, string>(false, "The files of the backup are not known yet.");
			if (string.IsNullOrEmpty(OriginalDatabaseName))
				return new Pair<bool, string>(false, "The name of the backed up database is not known.");
			return new Pair<bool, string>(true, string.Format("The database files are renamed: '{0}' in their names is replaced with the new database name.", OriginalDatabaseName));
		}

		/// <summary>
		/// The target path of each file gets dbName where the original database's name stood in
		/// its file name; with force a file that names no database is renamed too. Answers an
		/// error to show, or an empty string.
		/// </summary>
		public string UpdateFilenames(bool force, string dbName)
		{
			if (DataFiles == null || string.IsNullOrEmpty(dbName)) return string.Empty;
			foreach (var file in DataFiles)
			{
				var source = string.IsNullOrEmpty(file.TargetPath) ? file.PhysicalName : file.TargetPath;
				if (string.IsNullOrEmpty(source)) continue;
				var folder = Path.GetDirectoryName(source) ?? string.Empty;
				var name = Path.GetFileNameWithoutExtension(file.PhysicalName);
				var extension = Path.GetExtension(file.PhysicalName);
				string newName;
				if (!string.IsNullOrEmpty(OriginalDatabaseName) && name.IndexOf(OriginalDatabaseName, StringComparison.OrdinalIgnoreCase) >= 0)
					newName = name.Substring(0, name.IndexOf(OriginalDatabaseName, StringComparison.OrdinalIgnoreCase)) + dbName
						+ name.Substring(name.IndexOf(OriginalDatabaseName, StringComparison.OrdinalIgnoreCase) + OriginalDatabaseName.Length);
				else if (force)
					newName = dbName + (file.IsLog ? "_log" : string.Empty);
				else
					continue;
				file.TargetPath = Path.Combine(folder, newName + extension);
			}
			return string.Empty;
		}

		/// <summary>
		/// A standby restore needs its undo file. Answers the message to show, or an empty string.
		/// </summary>
		public string ValidateAdvancedOptions()
		{
			if (RecoveryMode == RestoreRecoveryType.WithStandby && string.IsNullOrEmpty((StandbyFile ?? string.Empty).Trim()))
				return "Please specify the standby file.";
			return string.Empty;
		}
	}
}
