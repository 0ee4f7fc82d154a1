/*
 * Contract for recording errors from exceptions or text, with an optional severity, writing
 * formatted log lines and registering listeners.
 */
using System;

namespace TalreRix.RepositoryBLL.Interfaces
{
	public interface IErrorManager
	{
		void AddError(Exception exception);

		void AddError(string text);

		void AddError(ErrorSeverityType severity, string text);

		void Log(string format, params object[] args);

		void AddListener(IErrorListener listener);
	}
}
