/*
 * Numbers a download entry's state from 1, so Requested is 1, ReadyToDownload 2 and
 * PreparationFailed 3.
 */
namespace CloudBLL.BLL
{
	public enum DownloadListStatus
	{
		Requested = 1,
		ReadyToDownload,
		PreparationFailed
	}
}
