using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A moment kept in UTC, read in the user's local time too.
	/// </summary>
	[Serializable]
	public struct TimeStampInfo
	{
		public readonly DateTime Utc;

		public TimeStampInfo(DateTime utc)
		{
			Utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
		}

		public DateTime Local
		{
			get { return Utc.ToLocalTime(); }
		}
	}
}
