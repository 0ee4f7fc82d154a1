// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): the
// user-management service's file storage, where the agents' file backup keeps the files it
// uploads, each change a new version, and the files download lists and fetches them. SOAP 1.1 the
// way the client proxy (005, UmsForAgent.AuthenticationService) sends it.
//
// State, under <data>:
//   files/<agent>/agent.txt       the agent's account id and display name
//   files/<agent>/versions.txt    the committed versions, a line each (see Version); a version
//                                 replaced longer ago than the uploader's expiry is dropped
//   files/<agent>/paths.txt       the folders and files of its tree; line number = item id
//   files/<agent>/blobs/<blob>    the uploaded contents (as the agent sent them: encrypted)
//   files/<agent>/pending/<blob>  a version started and not yet committed
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace CloudStandIn
{
	internal class FileStorageService
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Tns = "http://tempuri.org/";
		static readonly object _Lock = new object();

		readonly string _Data;

		public FileStorageService(string dataFolder)
		{
			_Data = dataFolder;
		}

		/// <summary>
		/// The SOAP answer to a request for one of its operations (a fault where it fails), or
		/// null when the operation is not one of them.
		/// </summary>
		public string AnswerSoap(string soapAction, string body, out bool fault)
		{
			fault = false;
			string operation = soapAction.Trim('"');
			if (!operation.StartsWith(Tns.NamespaceName))
				return null;
			operation = operation.Substring(Tns.NamespaceName.Length);
			XElement result;
			try
			{
				result = Answer(operation, XDocument.Parse(body).Root.Element(Soap + "Body").Element(Tns + operation));
			}
			catch (Exception exc)
			{
				fault = true;
				Console.WriteLine("{0} failed: {1}", operation, exc.Message);
				result = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", exc.Message));
			}
			return result == null ? null : new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", result)).ToString();
		}

		/// <summary>
		/// The result element of one of its operations, or null when the operation is not one of
		/// them.
		/// </summary>
		public XElement Answer(string operation, XElement request)
		{
			lock (_Lock)
			{
				Guid agent = request.Element(Tns + "componentId") != null ? new Guid(Value(request, "componentId")) : Guid.Empty;
				switch (operation)
				{
					case "ValidateFilesPassphrase": return Result(operation, ValidatePassphrase(agent, Value(request, "passphraseHash")));
					case "StartUploadingFiles": return Result(operation, StartUploading(agent, request));
					case "UploadFileBlob":
						File.WriteAllBytes(Path.Combine(Folder(agent, "blobs"), SafeName(Value(request, "blobId"))), Convert.FromBase64String(Value(request, "content")));
						return Result(operation, null);
					case "CommitFiles": Commit(agent, request); return Result(operation, null);
					case "DeleteAllFiles":
						Directory.Delete(Folder(agent), true);
						Console.WriteLine("Files of agent {0} deleted", agent);
						return Result(operation, null);
					case "GetFileServers": return Result(operation, GetFileServers(Value(request, "accountId")));
					case "GetUploadedFolderContent": return Result(operation, GetFolderContent(new Guid(Value(request, "sourceAgentId")), int.Parse(Value(request, "folderId"))));
					case "GetFilesForDownload": return Result(operation, GetFilesForDownload(request));
					case "DownloadFileBlob":
						return Result(operation, Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Folder(new Guid(Value(request, "sourceAgentId")), "blobs"), SafeName(Value(request, "blobId"))))));
				}
				return null;
			}
		}

		/// <summary>
		/// One committed version of a file.
		/// </summary>
		class Version
		{
			public string FullName, BlobId, PassphraseHash;
			public long Size;
			public DateTime LastModifiedUtc, UploadedUtc;
			public bool Compressed;

			public static Version Parse(string line)
			{
				var f = line.Split('\t');
				return new Version
				{
					FullName = f[0], BlobId = f[1], Size = long.Parse(f[2]), LastModifiedUtc = new DateTime(long.Parse(f[3]), DateTimeKind.Utc),
					UploadedUtc = new DateTime(long.Parse(f[4]), DateTimeKind.Utc), PassphraseHash = f[5], Compressed = f[6] == "1"
				};
			}

			public override string ToString()
			{
				return string.Join("\t", FullName, BlobId, Size, LastModifiedUtc.Ticks, UploadedUtc.Ticks, PassphraseHash, Compressed ? "1" : "0");
			}
		}

		/// <summary>
		/// UmsFailReason: 0 when no file is kept yet or the kept ones were encrypted with this
		/// passphrase, else WrongEncryptionPassword (103).
		/// </summary>
		int ValidatePassphrase(Guid agent, string passphraseHash)
		{
			var kept = ReadVersions(agent).FirstOrDefault();
			return kept == null || kept.PassphraseHash == passphraseHash ? 0 : 103;
		}

		/// <summary>
		/// A new blob for each file whose last version differs in date or size; a file whose
		/// last version is the same is answered as uploaded.
		/// </summary>
		IEnumerable<XElement[]> StartUploading(Guid agent, XElement request)
		{
			SaveAgent(agent, Value(request, "accountId"), Value(request, "displayName"));
			var last = LastVersions(ReadVersions(agent));
			foreach (var file in request.Element(Tns + "files").Elements())
			{
				var version = new Version
				{
					FullName = Value(file, "FullName"), Size = long.Parse(Value(file, "Size")),
					LastModifiedUtc = XmlConvert.ToDateTime(Value(file, "LastModified"), XmlDateTimeSerializationMode.Utc),
					PassphraseHash = Value(file, "PassphraseHash"), Compressed = Value(file, "Compressed") == "true"
				};
				Version kept;
				bool same = last.TryGetValue(version.FullName, out kept) && kept.Size == version.Size && kept.LastModifiedUtc == version.LastModifiedUtc;
				version.BlobId = same ? kept.BlobId : Guid.NewGuid().ToString("N");
				if (!same)
					File.WriteAllText(Path.Combine(Folder(agent, "pending"), version.BlobId), version.ToString());
				yield return Fields("BlobId", version.BlobId, "StorageId", 0, "WasUploaded", same);
			}
		}

		/// <summary>
		/// The committed files' pending versions whose blobs came become their newest versions.
		/// </summary>
		void Commit(Guid agent, XElement request)
		{
			var paths = new List<string>(ReadLines(agent, "paths.txt"));
			foreach (var file in request.Element(Tns + "files").Elements())
			{
				string blob = SafeName(Value(file, "BlobName"));
				string pending = Path.Combine(Folder(agent, "pending"), blob);
				if (!File.Exists(pending) || !File.Exists(Path.Combine(Folder(agent, "blobs"), blob)))
					continue;
				var version = Version.Parse(File.ReadAllText(pending));
				version.UploadedUtc = DateTime.UtcNow;
				File.AppendAllText(Path.Combine(Folder(agent), "versions.txt"), version + "\n");
				File.Delete(pending);
				var parts = version.FullName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 1; i <= parts.Length; i++)
				{
					string path = string.Join("\\", parts.Take(i));
					if (!paths.Contains(path))
						paths.Add(path);
				}
				Console.WriteLine("File kept: agent {0}, {1} ({2} bytes)", agent, version.FullName, version.Size);
			}
			File.WriteAllLines(Path.Combine(Folder(agent), "paths.txt"), paths);
			int days;
			if (int.TryParse(Value(request, "expireAfterDays"), out days) && days > 0)
				Expire(agent, DateTime.UtcNow.AddDays(-days));
		}

		/// <summary>
		/// Drops the versions that a newer one replaced before the date, and their blobs; the
		/// newest version of a file is never dropped.
		/// </summary>
		void Expire(Guid agent, DateTime replacedBeforeUtc)
		{
			var versions = ReadVersions(agent);
			var kept = versions.Where((v, i) => !versions.Skip(i + 1).Any(x => x.FullName == v.FullName && x.UploadedUtc < replacedBeforeUtc)).ToArray();
			if (kept.Length == versions.Length)
				return;
			foreach (var version in versions.Except(kept))
				File.Delete(Path.Combine(Folder(agent, "blobs"), version.BlobId));
			File.WriteAllLines(Path.Combine(Folder(agent), "versions.txt"), kept.Select(x => x.ToString()));
			Console.WriteLine("Versions expired: agent {0}, {1}", agent, versions.Length - kept.Length);
		}

		IEnumerable<XElement[]> GetFileServers(string accountId)
		{
			var root = Path.Combine(_Data, "files");
			if (!Directory.Exists(root))
				yield break;
			foreach (var folder in Directory.GetDirectories(root))
			{
				var agent = new Guid(Path.GetFileName(folder));
				var info = ReadAgent(agent);
				if (info[0] == accountId && ReadVersions(agent).Any())
					yield return Fields("AgentId", agent, "DisplayName", info[1]);
			}
		}

		/// <summary>
		/// The folders and files under the item folderId (0: the roots), each with its id and its
		/// path as tree id.
		/// </summary>
		IEnumerable<XElement[]> GetFolderContent(Guid agent, int folderId)
		{
			var paths = ReadLines(agent, "paths.txt");
			if (folderId > paths.Length)
				yield break;
			string parent = folderId > 0 ? paths[folderId - 1] + "\\" : string.Empty;
			var last = LastVersions(ReadVersions(agent));
			for (int i = 0; i < paths.Length; i++)
			{
				string path = paths[i];
				if (path.Length == parent.Length || !path.StartsWith(parent) || path.Substring(parent.Length).Contains('\\'))
					continue;
				Version file;
				bool isFile = last.TryGetValue(path, out file);
				yield return Fields("Id", i + 1, "TreeId", path, "LastModifiedUtc", isFile ? file.LastModifiedUtc : DateTime.MinValue,
					"EntityType", isFile ? "File" : "Folder", "OriginalSize", isFile ? file.Size : 0, "Name", path.Substring(parent.Length));
			}
		}

		/// <summary>
		/// The version of each file under the tree ids: the newest, or the newest uploaded by
		/// pointInTime.
		/// </summary>
		IEnumerable<XElement[]> GetFilesForDownload(XElement request)
		{
			var agent = new Guid(Value(request, "sourceAgentId"));
			var pointInTime = XmlConvert.ToDateTime(Value(request, "pointInTime"), XmlDateTimeSerializationMode.Utc);
			var treeIds = request.Element(Tns + "treeIds").Elements().Select(x => x.Value).ToArray();
			var chosen = LastVersions(ReadVersions(agent).Where(x => x.UploadedUtc <= pointInTime));
			foreach (var version in chosen.Values)
				if (treeIds.Any(x => version.FullName == x || version.FullName.StartsWith(x + "\\")))
					yield return Fields("FullName", version.FullName, "StorageId", 0, "BlobId", version.BlobId, "Size", version.Size,
						"LastModified", version.LastModifiedUtc, "Attributes", 0, "Permissions", string.Empty,
						"PassphraseHash", version.PassphraseHash, "Compressed", version.Compressed);
		}

		static Dictionary<string, Version> LastVersions(IEnumerable<Version> versions)
		{
			var last = new Dictionary<string, Version>();
			foreach (var version in versions)
				last[version.FullName] = version;
			return last;
		}

		Version[] ReadVersions(Guid agent)
		{
			return ReadLines(agent, "versions.txt").Select(Version.Parse).ToArray();
		}

		string[] ReadLines(Guid agent, string name)
		{
			string file = Path.Combine(Folder(agent), name);
			return File.Exists(file) ? File.ReadAllLines(file).Where(x => x.Length > 0).ToArray() : new string[0];
		}

		/// <summary>
		/// Account id and display name; empty where not known.
		/// </summary>
		string[] ReadAgent(Guid agent)
		{
			var lines = ReadLines(agent, "agent.txt").Concat(new[] { string.Empty, string.Empty }).ToArray();
			return new[] { lines[0], lines[1] };
		}

		void SaveAgent(Guid agent, string accountId, string displayName)
		{
			File.WriteAllLines(Path.Combine(Folder(agent), "agent.txt"), new[] { accountId, displayName });
		}

		string Folder(Guid agent, string sub = "")
		{
			string folder = Path.Combine(_Data, "files", agent.ToString(), sub);
			Directory.CreateDirectory(folder);
			return folder;
		}

		static string SafeName(string name)
		{
			return Path.GetFileName(name);
		}

		static string Value(XElement parent, string name)
		{
			var element = parent.Element(Tns + name);
			return element == null ? string.Empty : element.Value;
		}

		static XElement[] Fields(params object[] namesAndValues)
		{
			var fields = new XElement[namesAndValues.Length / 2];
			for (int i = 0; i < fields.Length; i++)
			{
				object value = namesAndValues[2 * i + 1];
				if (value is DateTime)
					value = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
				else if (value is bool)
					value = (bool)value ? "true" : "false";
				fields[i] = new XElement(Tns + (string)namesAndValues[2 * i], value);
			}
			return fields;
		}

		static XElement Item(string type, XElement[] fields)
		{
			return new XElement(Tns + type, fields);
		}

		/// <summary>
		/// The operation's response element: its result a value, a list of items (each named
		/// after the type the caller expects), or none.
		/// </summary>
		static XElement Result(string operation, object value)
		{
			var response = new XElement(Tns + (operation + "Response"));
			if (value == null)
				return response;
			var items = value as IEnumerable<XElement>;
			var rows = value as IEnumerable<XElement[]>;
			if (rows != null)
				items = rows.Select(x => Item(ItemType(operation), x)).ToArray();
			response.Add(new XElement(Tns + (operation + "Result"), items != null ? (object)items.ToArray() : value));
			return response;
		}

		static string ItemType(string operation)
		{
			switch (operation)
			{
				case "StartUploadingFiles": return "StartUploadingFilesResult_File";
				case "GetFileServers": return "FileServerInfo";
				case "GetUploadedFolderContent": return "UploadedFileForDownload";
				default: return "DownloadedFileInfo";
			}
		}
	}
}
