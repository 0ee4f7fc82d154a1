// CloudStandIn: a stand-in for the vendor's cloud services, which cannot be had on these machines.
// It is a loopback HTTP server that answers, from its own state in a data folder, what this
// project's programs call there:
//  - the user-management web service's CheckUpdates (POST /AuthenticationService.asmx, SOAP),
//    offering the newest version published in <data>/updates;
//  - the published setup archives themselves (GET /updates/<version>.zip);
//  - the error-report service (POST /ErrorReportService.asmx): each report, form or XML, is kept
//    as a file in <data>/reports;
//  - the user-management service's account operations (AccountService.cs), the storage regions of
//    the public web service (POST /PublicService.asmx, SOAP GetAvailableStorages), and the test
//    container of each storage region (/speedtest/<region>/<blob>: a PUT blob is kept in
//    <data>/speedtest/<region>, a GET answers it) for the speed test;
//  - the cloud storage of revisions (/storage/..., RevisionStorage);
//  - the file storage of the agents' file backup (FileStorageService.cs).
// Anything else is answered 404.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CloudStandIn
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			StandInOptions options;
			try
			{
				options = StandInOptions.Parse(args);
			}
			catch (ArgumentException exc)
			{
				Console.Error.WriteLine(exc.Message);
				Console.Error.WriteLine(StandInOptions.Usage);
				return 2;
			}

			var versions = new PublishedVersions(options.DataFolder);
			var updates = new UpdateService(versions, options.MinUploadVersion);
			var accounts = new AccountService(options.DataFolder);
			var files = new FileStorageService(options.DataFolder);
			string reports = Path.Combine(options.DataFolder, "reports");
			Directory.CreateDirectory(reports);
			string speedTests = Path.Combine(options.DataFolder, "speedtest");
			var storage = new RevisionStorage(options.DataFolder);

			var listener = new HttpListener();
			string baseUrl = string.Format("http://{0}:{1}/", options.Host, options.Port);
			listener.Prefixes.Add(baseUrl);
			listener.Start();
			Console.WriteLine("CloudStandIn: {0}, data folder {1}, newest published version {2}",
				baseUrl, options.DataFolder, (object)versions.Newest() ?? "none");

			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				new Thread(() => Serve(context, baseUrl, versions, updates, accounts, files, reports, speedTests, storage)) { IsBackground = true }.Start();
			}
		}

		private static void Serve(HttpListenerContext context, string baseUrl, PublishedVersions versions, UpdateService updates, AccountService accounts, FileStorageService files, string reports, string speedTests, RevisionStorage storage)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				string path = request.Url.AbsolutePath;
				if (RevisionStorage.Answers(request))
				{
					storage.Serve(request, response);
					return;
				}
				if (path.StartsWith("/speedtest/"))
				{
					string blob = Path.Combine(speedTests, Path.GetFileName(Path.GetDirectoryName(path)), Path.GetFileName(path));
					if (request.HttpMethod == "PUT")
					{
						Directory.CreateDirectory(Path.GetDirectoryName(blob));
						using (var file = File.Create(blob))
							request.InputStream.CopyTo(file);
						Console.WriteLine("Speed test blob kept: {0}", blob);
					}
					else if (request.HttpMethod == "GET" && File.Exists(blob))
						Write(response, "application/octet-stream", File.ReadAllBytes(blob));
					else
						response.StatusCode = 404;
					return;
				}
				string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				if (request.HttpMethod == "POST" && path.Equals("/AuthenticationService.asmx", StringComparison.OrdinalIgnoreCase))
				{
					bool fault;
					string action = request.Headers["SOAPAction"] ?? string.Empty;
					string answer = AccountService.Handles(action) ? accounts.Answer(action, body, baseUrl, out fault)
						: files.AnswerSoap(action, body, out fault) ?? updates.Answer(action, body, baseUrl, out fault);
					response.StatusCode = fault ? 500 : 200;
					Write(response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(answer));
				}
				else if (request.HttpMethod == "POST" && path.Equals("/PublicService.asmx", StringComparison.OrdinalIgnoreCase))
				{
					bool fault;
					string answer = accounts.AnswerPublic(request.Headers["SOAPAction"] ?? string.Empty, body, baseUrl, out fault);
					response.StatusCode = fault ? 500 : 200;
					Write(response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(answer));
				}
				else if (request.HttpMethod == "GET" && path.StartsWith("/updates/") && File.Exists(Path.Combine(versions.Folder, Path.GetFileName(path))))
				{
					Console.WriteLine("Download: {0}", path);
					Write(response, "application/zip", File.ReadAllBytes(Path.Combine(versions.Folder, Path.GetFileName(path))));
				}
				else if (request.HttpMethod == "POST" && path.Equals("/ErrorReportService.asmx", StringComparison.OrdinalIgnoreCase))
				{
					string file = Path.Combine(reports, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt");
					File.WriteAllText(file, request.ContentType + "\n" + body);
					Console.WriteLine("Error report kept: {0}", file);
					Write(response, "text/plain", Encoding.UTF8.GetBytes("OK"));
				}
				else
				{
					Console.WriteLine("Not answered: {0} {1}", request.HttpMethod, path);
					response.StatusCode = 404;
					Write(response, "text/plain", Encoding.UTF8.GetBytes("The stand-in does not answer " + request.HttpMethod + " " + path));
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine("Request failed: {0}", exc.Message);
			}
			finally
			{
				response.Close();
			}
		}

		private static void Write(HttpListenerResponse response, string contentType, byte[] bytes)
		{
			response.ContentType = contentType;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
