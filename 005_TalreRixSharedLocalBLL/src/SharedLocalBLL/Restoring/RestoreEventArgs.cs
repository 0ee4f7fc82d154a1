using System;

namespace TalreRix.SharedLocalBLL.Restoring
{
	/// <summary>
	/// How much of the revisions' SQL Server backups is written so far.
	/// </summary>
	public class RestoreEventArgs : EventArgs
	{
		public readonly long ProcessedDataLength;
		public readonly long TotalDataLength;

		public RestoreEventArgs(long processedDataLength, long totalDataLength)
		{
			ProcessedDataLength = processedDataLength;
			TotalDataLength = totalDataLength;
		}
	}
}
