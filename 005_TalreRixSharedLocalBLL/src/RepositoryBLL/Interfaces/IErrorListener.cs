using System;

namespace TalreRix.RepositoryBLL.Interfaces
{
	/// <summary>
	/// Receives what an error manager records: errors (with the exception when there is one) and
	/// plain log lines.
	/// </summary>
	public interface IErrorListener
	{
		void OnError(ErrorSeverityType severity, string text, Exception exception);

		void OnLog(string text);
	}
}
