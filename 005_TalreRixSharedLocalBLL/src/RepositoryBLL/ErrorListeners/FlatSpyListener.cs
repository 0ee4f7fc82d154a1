namespace TalreRix.RepositoryBLL.ErrorListeners
{
	/// <summary>
	/// The listener handed to an FTP downloader. Its members come with that downloader.
	/// </summary>
	public class FlatSpyListener
	{
	}
}
