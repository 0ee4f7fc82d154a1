using System.Diagnostics;

namespace TalreRix.AgentBLL.EventLogs
{
	/// <summary>
	/// An event log written under its own source, which is created when it does not exist yet.
	/// Under Mono, MONO_EVENTLOG_TYPE decides where the entries land.
	/// </summary>
	public abstract class BaseEventLog
	{
		public readonly EventLog _BaseEventLog;

		protected BaseEventLog(string source, string logName)
		{
			if (!EventLog.SourceExists(source))
				EventLog.CreateEventSource(source, logName);
			_BaseEventLog = new EventLog(logName) { Source = source };
		}

		public void WriteEntry(string text, EventLogEntryType type, EventId eventId)
		{
			_BaseEventLog.WriteEntry(text, type, (int)eventId);
		}
	}
}
