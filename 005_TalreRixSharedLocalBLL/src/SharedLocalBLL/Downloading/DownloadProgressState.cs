using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// How far a download has come, in bytes.
	/// </summary>
	[Serializable]
	public class DownloadProgressState
	{
		public long CurrentPos { get; set; }

		public long Total { get; set; }
	}
}
