using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;

namespace TalreRix.ErrorReporter.Aer
{
	/// <summary>
	/// Posts error reports as XML to the error report service at the given address.
	/// </summary>
	public class ErrorReportSender
	{
		public readonly string ServiceUrl;

		/// <summary>
		/// The application the reports come from, sent as the request's user agent.
		/// </summary>
		public readonly string ApplicationName;

		public ErrorReportSender(string serviceUrl, string applicationName)
		{
			ServiceUrl = serviceUrl;
			ApplicationName = applicationName;
		}

		/// <summary>
		/// A refused or failed post throws (WebException); the caller decides what the user sees.
		/// </summary>
		public virtual void SendReport(ErrorMessage message)
		{
			var body = new StringWriter();
			new XmlSerializer(typeof(ErrorMessage)).Serialize(body, message);
			using (var client = new WebClient())
			{
				client.Encoding = Encoding.UTF8;
				client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
				client.Headers[HttpRequestHeader.UserAgent] = ApplicationName;
				client.UploadString(ServiceUrl, "POST", body.ToString());
			}
		}
	}
}
