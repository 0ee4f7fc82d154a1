using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The backups of the summary's period: how many ran, failed, and when the last one ended well.
	/// </summary>
	[Serializable]
	public class BackupSummary
	{
		public int Total;
		public int Failed;
		public DateTime? LastSuccessUtc;
	}
}
