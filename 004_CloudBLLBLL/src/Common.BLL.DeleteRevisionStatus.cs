/*
 * Outcome of checking one revision for deletion, with three cases for each backup type and one
 * case where only transaction logs exist.
 */
namespace CloudBLL.BLL
{
	/// <summary>
	/// DeleteExpectation for one revision.
	/// </summary>
	public enum DeleteRevisionStatus
	{
		Unknown = 0,
		BackupCanBeDeleted = 1,

		/// <summary>
		/// Values after BackupCanBeDeleted are implicit and run from 2 to 14, so inserting a member
		/// renumbers every later one.
		/// </summary>
		NonDeduplicatedLastInNotFullBackupSet,
		NonDeduplicatedHasRelationsInNotFullBackupSet,
		NonDeduplicatedHasRelationsInFullBackupSet,

		DeduplicatedLastInNotFullBackupSet,
		DeduplicatedHasRelationsInNotFullBackupSet,
		DeduplicatedHasRelationsInFullBackupSet,

		DifferentialLastInNotFullBackupSet,
		DifferentialHasRelationsInNotFullBackupSet,
		DifferentialHasRelationsInFullBackupSet,

		TransactionLogLastInNotFullBackupSet,
		TransactionLogHasRelationsInNotFullBackupSet,
		TransactionLogHasRelationsInFullBackupSet,

		OnlyTransactionLogsExist
	}
}
