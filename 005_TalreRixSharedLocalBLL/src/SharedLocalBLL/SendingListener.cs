using System;
using System.Collections.Specialized;
using System.Net;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Posts each error as a report to the error-report service, on a background thread. A send
	/// that fails is written to the log writer, when there is one.
	/// </summary>
	public class SendingListener : IErrorListener
	{
		private readonly WinServiceLogWriter _LogWriter;
		private readonly string _Url;
		private readonly ErrorSenderType _SenderType;
		private readonly Guid _SenderId;
		private readonly string _Version;

		public SendingListener(WinServiceLogWriter logWriter, string url, ErrorSenderType senderType, Guid senderId, string version)
		{
			_LogWriter = logWriter;
			_Url = url;
			_SenderType = senderType;
			_SenderId = senderId;
			_Version = version;
		}

		public void OnError(ErrorSeverityType severity, string text, Exception exception)
		{
			var report = new NameValueCollection
			{
				{ "Sender", _SenderType.ToString() },
				{ "SenderId", _SenderId.ToString() },
				{ "Version", _Version },
				{ "Severity", severity.ToString() },
				{ "Text", text },
			};
			ThreadWorker.CreateBackgroundThread(() => Send(report)).Start();
		}

		public void OnLog(string text)
		{
		}

		private void Send(NameValueCollection report)
		{
			try
			{
				using (var client = new WebClient())
					client.UploadValues(_Url, report);
			}
			catch (Exception ex)
			{
				if (_LogWriter != null)
					_LogWriter.OnLog(string.Format("The error report could not be sent to {0}: {1}", _Url, ex.Message));
			}
		}
	}
}
