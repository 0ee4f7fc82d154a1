namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// Unknown (NotStarted): the agent runs no download job; Completed (Success): the last one
	/// ended with all its files.
	/// </summary>
	public enum DownloadFileSetTaskStatus
	{
		Unknown = 0,
		NotStarted = Unknown,
		Pending,
		Downloading,
		WaitingToResume,
		Completed,
		Success = Completed,
		Canceled,
		Error
	}
}
