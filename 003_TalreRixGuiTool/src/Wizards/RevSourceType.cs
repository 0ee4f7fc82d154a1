namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// Where the revision to restore or download is: a backup file, the vendor's cloud storage or
	/// an FTP location.
	/// </summary>
	public enum RevSourceType
	{
		LocalFile,
		SqlCloudRev,
		FtpRev
	}
}
