using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How grave an event of the agent's log is.
	/// </summary>
	[Serializable]
	public enum EventsType
	{
		Information = 0,
		Warning = 1,
		Error = 2
	}
}
