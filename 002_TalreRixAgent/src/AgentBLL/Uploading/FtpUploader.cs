/*
 * Puts revision files in an FTP server's folder, deletes them from it, and checks that the folder
 * can be reached. Each operation builds a new binary, non-keep-alive request on the storage's
 * folder URL, and Run sends it. Upload and Test first call EnsureFolder, which lists the folder
 * and tries to create it when the listing fails. Run turns any WebException into a KnownException.
 */
using System;
using System.IO;
using System.Net;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.Uploading
{
	/// <summary>
	/// An FTP server's folder, reached through FtpWebRequest; a refusal is told in the server's
	/// own words.
	/// </summary>
	public class FtpUploader : RevisionUploader
	{
		private readonly FtpUploadStorage _Storage;

		public FtpUploader(FtpUploadStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// Logs in and lists the folder, creating it when it is missing.
		/// </summary>
		public override void Test()
		{
			EnsureFolder();
		}

		public override void Upload(QueuedUpload upload)
		{
			EnsureFolder();
			FtpWebRequest request = CreateRequest(RemoteName(upload), WebRequestMethods.Ftp.UploadFile);
			using (var file = File.OpenRead(upload.FileName))
			using (var stream = request.GetRequestStream())
				file.CopyTo(stream);
			Run(request);
		}

		public override void Delete(QueuedUpload upload)
		{
			Run(CreateRequest(RemoteName(upload), WebRequestMethods.Ftp.DeleteFile));
		}

		private void EnsureFolder()
		{
			try
			{
				// An empty file name makes the request target the folder URL itself.
				Run(CreateRequest(string.Empty, WebRequestMethods.Ftp.ListDirectory));
			}
			catch (KnownException)
			{
				// A missing folder is made; a refused login fails again, with its message.
				Run(CreateRequest(string.Empty, WebRequestMethods.Ftp.MakeDirectory));
			}
		}

		private FtpWebRequest CreateRequest(string fileName, string method)
		{
			// File names are appended directly to the folder URL, so that URL must end with a
			// slash.
			string url = _Storage.GetFolderUrl() + fileName;
			if (method == WebRequestMethods.Ftp.MakeDirectory)
				url = url.TrimEnd('/');
			var request = (FtpWebRequest)WebRequest.Create(url);
			request.Method = method;
			request.Credentials = new NetworkCredential(string.IsNullOrEmpty(_Storage.Login) ? "anonymous" : _Storage.Login, _Storage.Password ?? string.Empty);
			request.UseBinary = true;
			request.KeepAlive = false;
			return request;
		}

		private static void Run(FtpWebRequest request)
		{
			try
			{
				// The response is read to its end and thrown away, so a directory listing is not
				// used.
				using (var response = (FtpWebResponse)request.GetResponse())
				using (var stream = response.GetResponseStream())
					if (stream != null)
						stream.CopyTo(Stream.Null);
			}
			catch (WebException ex)
			{
				var response = ex.Response as FtpWebResponse;
				// When the server sent no status text, the exception's own message is used
				// instead.
				string message = response != null && !string.IsNullOrEmpty(response.StatusDescription) ? response.StatusDescription.Trim() : ex.Message;
				throw new KnownException(string.Format("FTP server {0}: {1}", request.RequestUri.Host, message));
			}
		}
	}
}
