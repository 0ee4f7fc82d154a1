using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The agent's errors and warnings of the summary's period.
	/// </summary>
	[Serializable]
	public class EventsSummary
	{
		public int Errors;
		public int Warnings;
	}
}
