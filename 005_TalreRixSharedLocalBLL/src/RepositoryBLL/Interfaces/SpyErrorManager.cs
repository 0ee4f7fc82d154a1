using System;
using System.Collections.Generic;

namespace TalreRix.RepositoryBLL.Interfaces
{
	/// <summary>
	/// An error manager that keeps the errors added to it, for the caller to show.
	/// </summary>
	public class SpyErrorManager : ErrorManager, IErrorListener
	{
		private readonly List<string> _Errors = new List<string>();

		public SpyErrorManager()
		{
			AddListener(this);
		}

		public void OnError(ErrorSeverityType severity, string text, Exception exception)
		{
			lock (_Errors)
				_Errors.Add(exception != null ? exception.Message : text);
		}

		public void OnLog(string text)
		{
		}

		/// <summary>
		/// One line an error; empty when there was none.
		/// </summary>
		public string GetAllErrors()
		{
			lock (_Errors)
				return string.Join(Environment.NewLine, _Errors.ToArray());
		}
	}
}
