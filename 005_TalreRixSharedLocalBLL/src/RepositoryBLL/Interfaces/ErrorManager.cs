/*
 * Passes every error and log line on to a list of listeners. Listeners come from the constructor
 * or from AddListener, and Notify copies the list under a lock before calling each one in turn.
 * LogError turns an exception into text with PrepareErrorText and adds its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TalreRix.RepositoryBLL.Interfaces
{
	/// <summary>
	/// Keeps the errors as its CloudBLL base does and hands each error and log line on to its
	/// listeners.
	/// </summary>
	public class ErrorManager : CloudBLL.BLL.ErrorManager, IErrorManager
	{
		private readonly List<IErrorListener> _Listeners;

		public ErrorManager(params IErrorListener[] listeners)
		{
			// A null array gives an empty list, so Notify never meets a null list.
			_Listeners = new List<IErrorListener>(listeners ?? new IErrorListener[0]);
		}

		public void AddListener(IErrorListener listener)
		{
			lock (_Listeners)
				_Listeners.Add(listener);
		}

		protected override void LogError(Exception exception)
		{
			Notify(l => l.OnError(ErrorSeverityType.Error, PrepareErrorText(exception, string.Empty) + Environment.NewLine + exception.StackTrace, exception));
		}

		public void AddError(string text)
		{
			AddError(ErrorSeverityType.Error, text);
		}

		public void AddError(ErrorSeverityType severity, string text)
		{
			Notify(l => l.OnError(severity, text, null));
		}

		public void Log(string format, params object[] args)
		{
			// Without arguments the format is passed through unparsed, so a message that contains
			// braces does not throw FormatException.
			var text = args == null || args.Length == 0 ? format : string.Format(format, args);
			Notify(l => l.OnLog(text));
		}

		/// <summary>
		/// A listener that throws does not keep the others from hearing.
		/// </summary>
		private void Notify(Action<IErrorListener> action)
		{
			IErrorListener[] listeners;
			// Copying the list under the lock lets listeners be added while others are being
			// called, and the calls themselves run outside the lock.
			lock (_Listeners)
				listeners = _Listeners.ToArray();
			foreach (var listener in listeners)
			{
				try
				{
					action(listener);
				}
				catch
				{
				}
			}
		}

		public static string PrepareErrorText(Exception exception, string additionalInfo)
		{
			var sb = new StringBuilder();
			sb.AppendLine(exception.GetType().ToString());
			var tabIndent = "";
			while (true)
			{
				sb.AppendFormat("{0}Message=\"{1}\"\r\n", tabIndent, exception.Message);
				sb.AppendFormat("{0}Source=\"{1}\"\r\n", tabIndent, exception.Source);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					sb.AppendFormat("{0}Data:\r\n", tabIndent);
					foreach (System.Collections.DictionaryEntry item in exception.Data)
					{
						sb.AppendFormat("{0}{1}: \"{2}\"\r\n", tabIndent, item.Key, item.Value);
					}
				}
				exception = exception.InnerException;
				if (exception == null)
					break;
				sb.AppendFormat("\r\n{0}InnerException:\r\n", tabIndent);
				// Each inner exception is indented two more spaces. With one inner exception, its
				// Message line follows an InnerException: line and starts with two spaces.
				tabIndent += "  ";
			}
			if (!string.IsNullOrEmpty(additionalInfo))
				sb.AppendFormat("\r\nAdditional info: {0}", additionalInfo);
			return sb.ToString();
		}
	}
}
