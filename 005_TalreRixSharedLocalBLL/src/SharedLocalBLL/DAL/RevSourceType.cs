namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Where the revision to restore or download is: a backup file, the vendor's cloud storage or
	/// an FTP location; for a scheduled restore (ScheduledRestoreTask.SourceType), where its new
	/// revisions are looked for: a folder of revision files, an FTP location or the cloud storage.
	/// </summary>
	public enum RevSourceType
	{
		LocalFile,
		SqlCloudRev,
		FtpRev,
		Folder,
		Ftp,
		SqlCloud,
		/// <summary>
		/// The wizards' pages name an FTP revision so (download job).
		/// </summary>
		FtpLocation = FtpRev
	}
}
