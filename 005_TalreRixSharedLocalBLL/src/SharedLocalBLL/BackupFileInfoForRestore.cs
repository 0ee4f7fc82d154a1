using System;
using System.IO;
using TalreRix.RepositoryBLL.RepoSections;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// A file of the backup and the path it is restored to (RESTORE ... WITH MOVE).
	/// </summary>
	[Serializable]
	public class BackupFileInfoForRestore : BackupFileInfo
	{
		public string TargetPath;

		/// <summary>
		/// Each file goes to the data or log folder given, under its own file name; where the
		/// folder is empty it stays at the path the backup names.
		/// </summary>
		public static BackupFileInfoForRestore[] ConvertOrCopyArray(BackupFileInfo[] files, string dataFolder, string logFolder)
		{
			if (files == null) return new BackupFileInfoForRestore[0];
			var result = new BackupFileInfoForRestore[files.Length];
			for (var i = 0; i < files.Length; i++)
			{
				var file = files[i];
				var folder = file.IsLog ? logFolder : dataFolder;
				result[i] = new BackupFileInfoForRestore
				{
					LogicalName = file.LogicalName,
					PhysicalName = file.PhysicalName,
					IsLog = file.IsLog,
					Size = file.Size,
					TargetPath = string.IsNullOrEmpty(folder) ? file.PhysicalName : Path.Combine(folder, Path.GetFileName(file.PhysicalName))
				};
			}
			return result;
		}
	}
}
