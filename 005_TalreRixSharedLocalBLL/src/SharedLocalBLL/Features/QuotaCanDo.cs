using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// What a subscription plan may allow.
	/// </summary>
	[Serializable]
	public enum QuotaCanDo
	{
		ManageScheduledbackups,
		PerformScheduledRestore,
		DifferentialBackup,
		TransactionLogBackup,
		UploadBackup,
		UploadDifferentialBackup,
		UploadTransactionLogBackup,
		FileBackupFolder,
		RequestNotification,
		CanUseSummaryReports
	}
}
