using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// A revision of a revision file (StorageFile, RevisionId: its id in the file) and the SQL
	/// Server it is restored on; an empty login means Windows authentication.
	/// </summary>
	[Serializable]
	public class ConfigurationRestore
	{
		public OperationType OperationType;

		public int RevisionId;

		public string StorageFile;

		public string Instance;

		public string Database;

		public string Login;

		public string Password;

		public string PassPhrase;

		public RestoringSettings RestoreSettings;

		public bool NeedLogging;
	}
}
