using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The overall state of a server's or database's backups; the values match the GUI's
	/// ExtraSummaryStatus.
	/// </summary>
	[Serializable]
	public enum SummaryStatus
	{
		Error = 1,
		Warning = 3,
		Success = 4
	}
}
