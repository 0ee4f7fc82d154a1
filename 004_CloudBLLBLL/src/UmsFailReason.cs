/*
 * Failure reasons numbered without gaps from 0 to 103, grouped by name prefix into login, database
 * info, upload status, quota, account plan and billing checks. The values are explicit, so each
 * integer keeps its meaning when stored or exchanged, and renumbering a member would change what
 * existing numbers decode to.
 */
namespace CloudBLL.BLL
{
    public enum UmsFailReason
    {
        Unknown = 0,
        ExceptionOnServer = 1,
        InternalError = 2,
        /// <summary>
        /// Login checks occupy 3 to 10; token and agent login failures appear separately at 55, 56
        /// and 67.
        /// </summary>
        LoginEmailOrPasswordIsEmpty = 3,
        LoginAccountSuspended = 4,
        LoginEmailNotVerified = 5,
        LoginAccountDisabled = 6,
        LoginAccountRejected = 7,
        LoginEmailOrPasswordDoNotMatch = 8,
        LoginIncorrectAgentId = 9,
        LoginAccountNotActivated = 10,
        /// <summary>
        /// Codes 11 to 14 report existence conflicts for databases, servers and SQL servers.
        /// </summary>
        DbInfoDbAlreadyExist = 11,
        DbInfoDbNotExist = 12,
        DbInfoServerNotExists = 13,
        DbInfoSQLServerAlreadyExists = 14,
        HandshakeNeedDownloadUpdate = 15,
        SessionExpired = 16,
        /// <summary>
        /// Upload-status failures take 17 to 22 as one contiguous block.
        /// </summary>
        RevUploadStatusInProgressAnotherDb = 17,
        RevUploadStatusInProgressSameDbAnotherRev = 18,
        RevUploadStatusNotInProgress = 19,
        RevUploadStatusActive = 20,
        RevUploadStatusMoreResentWasUploaded = 21,
        RevUploadStatusCorrupted = 22,
        RevStatusIsIncorrectForDeleting = 23,
        RevisionDiskNotFound = 24,
        RevisionDiskIsFull = 25,
        /// <summary>
        /// Quota limits occupy 26 to 36, and one more, QuotaEmailNotificationLimit, sits at 61.
        /// These numbers do not match QuotaCode values: ServersUsage is 1 in QuotaCode but
        /// QuotaServersLimit is 26 here, so the two enums cannot be cast into each other.
        /// </summary>
        QuotaServersLimit = 26,
        QuotaSQLServersLimit = 27,
        QuotaDatabasesLimit = 28,
        QuotaDiskUsageLimit = 29,
        QuotaBackupFrequencyLimit = 30,
        QuotaBackupUploadOff = 31,
        QuotaTransactionLogBackupOff = 32,
        QuotaTransactionLogBackupFrequencyLimit = 33,
        QuotaDifferentialBackupOff = 34,
        QuotaDifferentialBackupFrequencyLimit = 35,
        QuotaFileBackupDisabled = 36,
        AccountWithProvidedEmailAlreadyExists = 37,
        ConnectionProblem = 38,
        OnMaintenance = 39,
        DatabaseOnService = 40,
        DataBaseIsUploading = 41,
        DataNotFound = 42,
        InvalidObjectStatus = 43,
        ResetPasswordLinkDateExpired = 44,
        AccountWithProvidedEmailNotExists = 45,
        AccountWithProvidedResetPasswordLinkNotExists = 46,
        InvalidArgument = 47,
        RevisionRegistrationNotAllowed = 48,
        InvalidFriendLinkKey = 49,
        RevisionCorrupted = 50,
        RevisionNotExists = 51,
        RevisionGuidIsEmpty = 52,
        ProductKeyNotSet = 53,
        ProductKeyNotFound = 54,
        LoginTokenDoesNotSet = 55,
        LoginTokenDoesNotMatch = 56,
        UnknownCountryCode = 57,
        FirstRevisionShouldBeFull = 58,
        NextRevMustBeFullOrDifferential = 59,
        EmailInBlackList = 60,
        QuotaEmailNotificationLimit = 61,
        RevisionAlreadyExists = 62,
        DifferentStorageInfo = 63,
        RevisionMarkedForDeletion = 64,
        IncorrectData = 65,
        AccountWithProvidedCriteriasNotFound = 66,
        LoginFromAgentNotAllowed = 67,
        AgentDeactivated = 68,
        ServerIsOverloaded = 69,
        DatabaseDeleted = 70,
        SqlServerDeleted = 71,
        SqlServerHasNotUploadedRevisions = 72,
        /// <summary>
        /// Plan checks come in opposite pairs from 73 to 80, such as AccountHasPaidPlan at 77 and
        /// AccountHasNotPaidPlan at 78.
        /// </summary>
        AccountHasBasicPlan = 73,
        AccountHasNotBasicPlan = 74,
        AccountHasGreaterPlan = 75,
        AccountHasLowerPlan = 76,
        AccountHasPaidPlan = 77,
        AccountHasNotPaidPlan = 78,
        AccountHasNotTrialPlan = 79,
        AccountHasTrialPlan = 80,
        AccountHasNotMonthlyPaymentType = 81,
        InvalidAccountState = 82,
        Plan2QuotaNotFound = 83,
        DisableStorageSpaceOptionsFlagIsSet = 84,
        DisableServersOptionsFlagIsSet = 85,
        TrialNotExpired = 86,
        UploadWasInterrupted = 87,
        DebugInfoWasUploaded = 88,
        AccountIsNotCreated = 89,
        TrialIsNotStarted = 90,
        IncorrectPassphrase = 91,
        MoreThanOnePassphrases = 92,
        StorageIsNotSelected = 93,
        UploadToExternalStorageIsDisallowed = 94,
        SelectedStorageNotFound  = 95,
        AccountIdIsIncorrect = 96,
        BackupDeletionStatusIsIncorrect = 97,
        /// <summary>
        /// Billing subscription failures take 98 to 100.
        /// </summary>
        BillingSubscriptionIdNotFound = 98,
        BillingSubscriptionNotChanged = 99,
        BillingSubscriptionNotFound = 100,
        AccountPasswordIsIncorrect = 101,
        AccountDoesNotHavePrevState = 102,
        /// <summary>
        /// This is the highest value, so the named range ends at 103; casting any larger integer
        /// still succeeds but matches no member.
        /// </summary>
        WrongEncryptionPassword = 103
    }
}
