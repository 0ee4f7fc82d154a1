using System.ComponentModel;

namespace TalreRix.SharedLocalBLL.Restoring
{
	/// <summary>
	/// How much of a backup file's data has been processed; setting Cancel stops the work.
	/// </summary>
	public class RestoreEventArgs : CancelEventArgs
	{
		public long ProcessedDataLength;

		public long TotalDataLength;
	}
}
