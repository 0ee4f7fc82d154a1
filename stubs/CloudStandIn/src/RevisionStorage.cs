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
	/// backup type and start (ticks, UTC) in revision.txt beside it.
	///   PUT    /storage/account/agent/server/database/revision/file   keeps the file
	///   DELETE /storage/account/agent/server/database/revision        removes the revision
	///   GET    /storage/account/agent/server/database/                one line a revision: id, backup type, start ticks, file, size
	///   GET    /storage/account/agent/server/database/revision/file   the file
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
			if (request.HttpMethod == "PUT" && parts.Length == 6)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var file = File.Create(path))
					request.InputStream.CopyTo(file);
				File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "revision.txt"),
					request.Headers["X-Backup-Type"] + "\t" + request.Headers["X-Backup-Started"]);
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
