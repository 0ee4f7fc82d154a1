using System;

namespace TalreRix.ErrorReporter
{
	/// <summary>
	/// One error report: who sent it, how grave it is, the installation and version, the error's
	/// text and stack trace.
	/// </summary>
	[Serializable]
	public class ErrorMessage
	{
		public SenderType Sender;
		public SeverityType Severity;
		public PriorityType Priority;
		public Guid AgentId;
		public string Version;
		public string Text;
		public string StackTrace;
		public DateTime DateUtc;

		public ErrorMessage()
		{
		}

		public ErrorMessage(SenderType sender, SeverityType severity, PriorityType priority, Guid agentId,
			string version, string text, string stackTrace)
		{
			Sender = sender;
			Severity = severity;
			Priority = priority;
			AgentId = agentId;
			Version = version;
			Text = text;
			StackTrace = stackTrace;
			DateUtc = DateTime.UtcNow;
		}
	}
}
