using System;

namespace TalreRix.RepositoryBLL.RepoSections
{
	/// <summary>
	/// A database file held in a SQL Server backup, as RESTORE FILELISTONLY lists it.
	/// </summary>
	[Serializable]
	public class BackupFileInfo
	{
		public string LogicalName;

		public string PhysicalName;

		public bool IsLog;

		public long Size;
	}
}
