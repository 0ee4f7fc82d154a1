/*
 * Finds and reads a revision's copy on an FTP upload location. The base downloader calls
 * FindRemoteFile to get the copy's name and size, then OpenRead to stream it from an offset. Both
 * look the location up again through GetLocation, which parses the stored XML parameters. Every
 * FTP call goes through CreateRequest and GetResponse, so each request logs in with the location's
 * credentials and turns failures into KnownException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.AgentBLL.Downloading
{
	/// <summary>
	/// Downloads from the FTP location a revision was uploaded to: its copy there is named after
	/// the revision (name_revision.ext, as the upload names it). A refusal is told in the server's
	/// own words.
	/// </summary>
	public class FtpDownloader : BaseDownloader
	{
		private readonly SettingsStorage _Storage;

		public FtpDownloader(SettingsStorage storage)
		{
			_Storage = storage;
		}

		public static FtpUploadStorage GetLocation(SettingsStorage storage, int locationId)
		{
			UploadLocationInfo location = storage.UploadLocations.Get(locationId);
			// An id that exists but names another location type is refused just like a missing id.
			if (location == null || location.Type != UploadStorageType.Ftp)
				throw new KnownException(string.Format("FTP location {0} does not exist.", locationId));
			return FtpUploadStorage.FromXml(location.XmlParameters);
		}

		/// <summary>
		/// The files in the location's folder with their sizes, from its Unix-style listing
		/// (permissions, links, owner, group, size, month, day, time or year, name).
		/// </summary>
		public static Dictionary<string, long> ListFiles(FtpUploadStorage location)
		{
			var files = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
			using (var response = GetResponse(CreateRequest(location, string.Empty, WebRequestMethods.Ftp.ListDirectoryDetails)))
			using (var reader = new StreamReader(response.GetResponseStream()))
				foreach (string line in reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Splitting into at most 9 fields keeps the rest of the line in the ninth
					// field, so a file name with spaces stays whole.
					string[] fields = line.Split(new[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
					long size;
					// Only regular files (mode starting with "-") with a numeric size are kept;
					// directories and links are skipped.
					if (fields.Length == 9 && fields[0].StartsWith("-") && long.TryParse(fields[4], out size))
						files[fields[8]] = size;
				}
			return files;
		}

		/// <summary>
		/// The copy of the revision in the location's folder, or null.
		/// </summary>
		public static string FindRevisionFile(Dictionary<string, long> files, Guid revisionGuid)
		{
			// The "N" format gives 32 hex digits without hyphens. So "sales_" plus those digits
			// plus ".bak" matches once the extension is stripped.
			string suffix = "_" + revisionGuid.ToString("N");
			return files.Keys.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x).EndsWith(suffix, StringComparison.OrdinalIgnoreCase));
		}

		protected override string FindRemoteFile(DownloadTask task, out long size)
		{
			var location = GetLocation(_Storage, task.LocationId);
			var files = ListFiles(location);
			string name = FindRevisionFile(files, task.RevisionGuid);
			if (name == null)
				throw new KnownException(string.Format("FTP server {0} holds no copy of revision {1}.", location.Host, task.RevisionGuid));
			// The size comes from the listing, so no separate size request is made.
			size = files[name];
			return name;
		}

		protected override Stream OpenRead(DownloadTask task, string remoteFile, long offset)
		{
			return OpenRead(GetLocation(_Storage, task.LocationId), remoteFile, offset);
		}

		public static Stream OpenRead(FtpUploadStorage location, string remoteFile, long offset)
		{
			var request = CreateRequest(location, remoteFile, WebRequestMethods.Ftp.DownloadFile);
			// A non-zero offset makes the server start the transfer there, which lets a broken
			// download resume.
			request.ContentOffset = offset;
			return GetResponse(request).GetResponseStream();
		}

		private static FtpWebRequest CreateRequest(FtpUploadStorage location, string fileName, string method)
		{
			// An empty fileName addresses the folder itself, as the listing needs.
			var request = (FtpWebRequest)WebRequest.Create(location.GetFolderUrl() + fileName);
			request.Method = method;
			request.Credentials = new NetworkCredential(location.Login ?? "anonymous", location.Password ?? string.Empty);
			request.UseBinary = true;
			// The connection closes after each request, so no session is shared between calls.
			request.KeepAlive = false;
			return request;
		}

		private static FtpWebResponse GetResponse(FtpWebRequest request)
		{
			try
			{
				return (FtpWebResponse)request.GetResponse();
			}
			catch (WebException ex)
			{
				var response = ex.Response as FtpWebResponse;
				// The server's status text is preferred; without a response, the exception's own
				// message is used.
				string message = response != null && !string.IsNullOrEmpty(response.StatusDescription) ? response.StatusDescription.Trim() : ex.Message;
				throw new KnownException(string.Format("FTP server {0}: {1}", request.RequestUri.Host, message));
			}
		}
	}
}
