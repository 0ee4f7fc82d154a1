namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// Unknown: the agent has no download job.
	/// </summary>
	public enum DownloadFileSetTaskStatus
	{
		Unknown,
		NotStarted,
		Pending,
		Downloading,
		WaitingToResume,
		Completed,
		Success,
		Canceled,
		Error
	}
}
