using TalreRix.StorageSharedTypes;

namespace TalreRix.RepositoryBLL
{
	/// <summary>
	/// The words the lists show for the storage's enums.
	/// </summary>
	public static class StorageSharedEnumConvertor
	{
		public static string RevBackupTypeToString(RevBackupType backupType)
		{
			switch (backupType)
			{
				case RevBackupType.Full:
					return "Full";
				case RevBackupType.Differential:
					return "Differential";
				case RevBackupType.TransactionLog:
					return "Transaction Log";
				default:
					return "Unknown";
			}
		}
	}
}
