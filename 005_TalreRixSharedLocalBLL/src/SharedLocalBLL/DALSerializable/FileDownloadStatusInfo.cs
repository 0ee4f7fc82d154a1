using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The agent's download job and its progress; Task's status is Unknown while it has none.
	/// RemainingTimeTicks is negative while no estimate is known.
	/// </summary>
	[Serializable]
	public class FileDownloadStatusInfo
	{
		public DownloadFileSetTask Task;
		public int CompletedFiles;
		public long CompletedDataLength;
		public int RemainingFiles;
		public long RemainingDataLength;
		public string CurrentFile;
		public int Percent;
		public long RemainingTimeTicks;
		public DateTime ResumeTime;
	}
}
