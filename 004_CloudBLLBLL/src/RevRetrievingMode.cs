namespace CloudBLL.BLL
{
    /// <summary>
    /// AllNecessary returns the chain from the Full revision through the requested one inclusive;
    /// OnlyCurrent returns just the requested one.
    /// </summary>
    public enum RevRetrievingMode
    {
        Unknown = 0,
        /// <summary>
        /// Only the requested clientRevision.
        /// </summary>
        OnlyCurrent = 1,        //- требуемый clientRevision
        /// <summary>
        /// All needed revisions, starting with Full, up to and including the requested
        /// clientRevision.
        /// </summary>
        AllNecessary = 2,        //- все необходимые ревизии, начиная с Full, до требуемой clientRevision включительно
        AllHistory = 3,
        FoldersOnly = 4,
        File = 5,
        DownloadSingleFile = 6,
        SaveFtpRevisionsToFolder = 7
    }
}
