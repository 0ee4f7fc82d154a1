using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// An upload to one of the agent's FTP servers.
	/// </summary>
	[Serializable]
	public class FtpUploadTaskInfo : BaseUploadTaskInfo
	{
		public override string GetSummary()
		{
			return string.Format("Upload to the FTP server (location {0}).", LocationId);
		}
	}
}
