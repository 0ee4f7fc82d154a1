/*
 * Posts one error report to a local HttpListener on a port found free, reads the request body on a
 * background task, and checks that the body carries the report's text and agent id. A second send,
 * made after the listener has been disposed, must throw a WebException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TalreRix.ErrorReporter;
using TalreRix.ErrorReporter.Aer;
using Xunit;

namespace TalreRix.Tests.Gui
{
	/// <summary>
	/// The GUI's error report is posted to the report service's address (DF_AER_SERVICE_URL).
	/// </summary>
	public class ErrorReportTests
	{
		[Fact]
		public void AReportIsPostedAsXmlWithItsTextAndAClosedServiceRefusesIt()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = string.Format("http://127.0.0.1:{0}/ErrorReportService.asmx/", port);
			var report = new ErrorMessage(SenderType.Application, SeverityType.Error, PriorityType.Normal,
				Guid.NewGuid(), "1.2.3.4", "System.InvalidOperationException\r\nMessage=\"boom\"", "at Main()");

			string body;
			using (var listener = new HttpListener())
			{
				// An HttpListener prefix has to end with a slash, which is why the url ends with
				// one.
				listener.Prefixes.Add(url);
				listener.Start();
				var received = Task.Run(() =>
				{
					var context = listener.GetContext();
					string text = new StreamReader(context.Request.InputStream).ReadToEnd();
					context.Response.Close();
					return text;
				});
				new ErrorReportSender(url, "SQL Cloud Backup 1.2.3.4").SendReport(report);
				// Result blocks until the listener has received one request and read its body.
				body = received.Result;
			}

			// The report's quotes arrive entity-escaped in the XML body, so the body is decoded
			// before it is searched.
			Assert.Contains("Message=\"boom\"", WebUtility.HtmlDecode(body));
			Assert.Contains(report.AgentId.ToString(), body);
			// The using block has closed the listener, so nothing accepts the connection and the
			// send fails.
			Assert.Throws<WebException>(() => new ErrorReportSender(url, "x").SendReport(report));
		}
	}
}
