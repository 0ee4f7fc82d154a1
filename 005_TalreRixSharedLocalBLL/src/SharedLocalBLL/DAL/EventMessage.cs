using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A message for the user and how grave it is.
	/// </summary>
	[Serializable]
	public class EventMessage
	{
		public EventsType Type;
		public string Message;
	}
}
