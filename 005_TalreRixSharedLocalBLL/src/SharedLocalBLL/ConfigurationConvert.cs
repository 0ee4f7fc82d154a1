using System;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Revisions of a revision file (StorageFile; a key's own file name wins where it has one) to
	/// write out as native SQL Server backups, named by BackupFilenameTemplate (a path whose
	/// name may hold StorageFileNameGenerator's substitutions).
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
