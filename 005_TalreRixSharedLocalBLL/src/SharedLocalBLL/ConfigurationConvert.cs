using System;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Revisions of a backup file (RevisionSet) to write out as SQL Server backups, each under
	/// BackupFilenameTemplate.
	/// </summary>
	[Serializable]
	public class ConfigurationConvert
	{
		public OperationType OperationType;

		public string StorageFile;

		public string BackupFilenameTemplate;

		public string PassPhrase;

		public bool NeedLogging;

		public RevisionIntKey[] RevisionSet;
	}
}
