/*
 * Reasons an agent connects, numbered 0 to 7, with Unknown as the default.
 */
namespace CloudBLL.BLL
{
	public enum AgentConnectionReason
	{
		Unknown = 0,
		Upload = 1,
		Download = 2,
		SendNotification = 3,
		Other = 4,
		DebugInfoUpload = 5,
		UploadFiles = 6,
		DownloadFiles = 7
	}
}
