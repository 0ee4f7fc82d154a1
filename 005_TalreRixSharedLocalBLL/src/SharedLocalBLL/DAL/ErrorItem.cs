using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An error or warning of the agent, with how often it came and when it came last.
	/// </summary>
	[Serializable]
	public class ErrorItem
	{
		public EventsType Severity;

		/// <summary>
		/// The part of the agent it came from ("Backup", "Upload"...); may be empty.
		/// </summary>
		public string Area;

		public string Message;

		public string[] Databases;

		public DateTime LastDateUtc;

		public int Count;

		public string AreaToString()
		{
			return string.IsNullOrEmpty(Area) ? string.Empty : Area + ": ";
		}

		public string GetMessage()
		{
			return Message ?? string.Empty;
		}
	}
}
