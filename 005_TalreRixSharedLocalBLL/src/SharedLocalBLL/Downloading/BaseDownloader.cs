namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Downloads a download task's backup from its storage. Its members come with the download
	/// job that runs it.
	/// </summary>
	public abstract class BaseDownloader
	{
	}
}
