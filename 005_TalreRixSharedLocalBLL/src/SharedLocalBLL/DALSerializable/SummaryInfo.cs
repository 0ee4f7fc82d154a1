using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The dashboard's summary of a server or a database.
	/// </summary>
	[Serializable]
	public class SummaryInfo
	{
		public SummaryStatus GeneralStatus;
		public BackupSummary Backups;
		public EventsSummary Events;
	}
}
