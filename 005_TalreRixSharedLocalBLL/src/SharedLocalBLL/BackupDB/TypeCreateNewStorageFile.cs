namespace TalreRix.SharedLocalBLL.BackupDB
{
	/// <summary>
	/// How often a schedule whose backups share one file starts a new file (a new backupset).
	/// </summary>
	public enum TypeCreateNewStorageFile
	{
		Undefined = 0,
		Day = 1,
		Week = 2,
		Biweek = 3,
		Month = 4
	}
}
