using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The period a history request covers, in UTC.
	/// </summary>
	[Serializable]
	public class HistoryRange
	{
		public DateTime FromUtc;

		public DateTime ToUtc;

		public HistoryRange(DateTime fromUtc, DateTime toUtc)
		{
			FromUtc = fromUtc;
			ToUtc = toUtc;
		}

	}
}
