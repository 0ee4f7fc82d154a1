using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace CloudStandIn
{
	/// <summary>
	/// Stand-in for the vendor's cloud storage of revisions: an agent's upload is kept as a file
	/// under &lt;data&gt;/storage/account/agent/server/database/revision/, with the revision's
	/// backup type, start (ticks, UTC), passphrase hash (Base64) and compression in revision.txt beside it.
	///   PUT    /storage/account/agent/server/database/revision/file   keeps the file
	///   DELETE /storage/account/agent/server/database/revision        removes the revision
	///   GET    /storage/account/agent/server/database/                one line a revision: id, backup type, start ticks, passphrase hash, compressed, file, size
	///   GET    /storage/account/agent/server/database/revision/file   the file (from a Range's first byte)
	/// A request signed in (HTTP Basic, the login and password of an account of Accounts) reads only
	/// that account's storage:
	///   GET    /storage/account                                       (the word) the id of the account signed in to
	///   GET    /storage/account                                       one line an uploaded database: agent, server, database
	/// </summary>
	internal class RevisionStorage
	{
		private const string Prefix = "/storage/";
		private readonly string _Folder;

		public RevisionStorage(string dataFolder)
		{
			_Folder = Path.Combine(dataFolder, "storage");
		}

		public static bool Answers(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase);
		}

		public void Serve(HttpListenerRequest request, HttpListenerResponse response)
		{
			string[] parts = request.Url.AbsolutePath.Substring(Prefix.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => string.Concat(Uri.UnescapeDataString(x).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c))).ToArray();
			string path = Path.Combine(new[] { _Folder }.Concat(parts).ToArray());
			string refusal;
			string accountId = Accounts.SignIn(Path.GetDirectoryName(_Folder), request, out refusal);
			if (refusal != null || (accountId != null && parts.Length > 0 && parts[0] != "account" && parts[0] != accountId))
				Answer(response, 401, refusal ?? "The account signed in to holds no " + request.Url.AbsolutePath);
			else if (request.HttpMethod == "GET" && parts.Length == 1 && parts[0] == "account")
				Answer(response, accountId != null ? 200 : 401, accountId ?? "Sign in with the account's login and password.");
			else if (request.HttpMethod == "GET" && parts.Length == 1)
				Answer(response, 200, string.Concat(Directory.Exists(path) ? Directory.GetDirectories(path, "*", SearchOption.AllDirectories)
					.Select(x => x.Substring(path.Length + 1).Split(Path.DirectorySeparatorChar)).Where(x => x.Length == 3).Select(x => string.Join("\t", x) + "\n") : new string[0]));
			else
			if (request.HttpMethod == "PUT" && parts.Length == 6)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var file = File.Create(path))
					request.InputStream.CopyTo(file);
				File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "revision.txt"),
					string.Join("\t", request.Headers["X-Backup-Type"], request.Headers["X-Backup-Started"],
						request.Headers["X-Passphrase-Hash"], request.Headers["X-Compressed"]));
				Console.WriteLine("Revision kept: {0}", path);
				Answer(response, 200, "OK");
			}
			else if (request.HttpMethod == "DELETE" && parts.Length == 5 && Directory.Exists(path))
			{
				Directory.Delete(path, true);
				Console.WriteLine("Revision removed: {0}", path);
				Answer(response, 200, "OK");
			}
			else if (request.HttpMethod == "GET" && parts.Length == 4)
			{
				var list = new StringBuilder();
				if (Directory.Exists(path))
					foreach (string revision in Directory.GetDirectories(path))
						foreach (string file in Directory.GetFiles(revision).Where(x => Path.GetFileName(x) != "revision.txt"))
							list.AppendFormat("{0}\t{1}\t{2}\t{3}\n", Path.GetFileName(revision), File.ReadAllText(Path.Combine(revision, "revision.txt")),
								Path.GetFileName(file), new FileInfo(file).Length);
				Answer(response, 200, list.ToString());
			}
			else if (request.HttpMethod == "GET" && parts.Length == 6 && File.Exists(path))
			{
				byte[] bytes = File.ReadAllBytes(path);
				int from = Accounts.RangeStart(request);
				if (from > 0)
				{
					response.StatusCode = 206;
					bytes = bytes.Skip(from).ToArray();
				}
				response.ContentType = "application/octet-stream";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			else
				Answer(response, 404, "The storage holds no " + request.Url.AbsolutePath);
		}

		private static void Answer(HttpListenerResponse response, int status, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.StatusCode = status;
			response.ContentType = "text/plain";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
