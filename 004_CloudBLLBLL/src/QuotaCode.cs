/*
 * Names each quota with a fixed integer. Unknown is zero, so default(QuotaCode) and any unset
 * field read as Unknown, and the other 29 codes run without gaps from 1 to 29. Because the values
 * are explicit, renumbering a member changes the meaning of any integer already stored or sent.
 */
namespace CloudBLL.BLL
{
    public enum QuotaCode
    {
        Unknown = 0,
        ServersUsage = 1,
        SQLServersUsage = 2,
        DatabasesUsage = 3,
        DiskUsage = 4,
        BackupFrequency = 5,
        BandwidthAllocation = 6,
        NumberOfStorageServers = 7,
        NumberOfCopies = 8, 
        FreePeriod = 9,
        TransactionLogBackup = 10,
        LogShipping = 11,
        MultipleFileDatabaseSupport = 12,
        BackupFileStreamData = 13,
        TransactionLogFrequency = 14,
        RemoteAdministration = 15,
        RetentionPeriod = 16,
        BackupUpload = 17,
        EmailNotification = 18,
        DifferentialBackup = 19,
        DifferentialBackupFrequency = 20,
        DifferentialBackupUpload = 21,
        TransactionLogBackupUpload = 22,
        RestoreVerifyOnly = 23,
        PostBackupVerification = 24,
        ScheduledRestores = 25,
        EmailNotificationsViaCloud = 26,
        ScheduledBackups = 27,
        FileBackup = 28,
        UploadToStorageService = 29
    }
}
