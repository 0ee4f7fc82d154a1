using System;
using System.Diagnostics;
using System.Net;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL.Azure.SpeedTest
{
	/// <summary>
	/// Measures the speeds to a storage region: writes a test blob of the given size into its
	/// container and reads it back. Speeds are in KB/s; a failure leaves them 0 and sets
	/// ErrorMessage (the error also goes to the error manager).
	/// </summary>
	public class StorageSpeedTester
	{
		private readonly long _Size;
		private readonly ErrorManager _ErrorManager;

		public int UploadSpeed { get; private set; }

		public int DownloadSpeed { get; private set; }

		public string ErrorMessage { get; private set; }

		public StorageSpeedTester(long size, ErrorManager errorManager)
		{
			_Size = size;
			_ErrorManager = errorManager;
		}

		public void Run(string containerUrl, string blobName)
		{
			try
			{
				string url = containerUrl.TrimEnd('/') + "/" + blobName;
				using (var client = new WebClient())
				{
					var watch = Stopwatch.StartNew();
					client.Headers.Add("x-ms-blob-type", "BlockBlob");
					client.UploadData(url, "PUT", new byte[_Size]);
					UploadSpeed = KbPerSecond(watch.ElapsedMilliseconds);
					watch.Restart();
					client.DownloadData(url);
					DownloadSpeed = KbPerSecond(watch.ElapsedMilliseconds);
				}
			}
			catch (Exception ex)
			{
				UploadSpeed = DownloadSpeed = 0;
				ErrorMessage = ex.Message;
				_ErrorManager.AddError(ex);
			}
		}

		private int KbPerSecond(long milliseconds)
		{
			return (int)(_Size / 1024 * 1000 / Math.Max(milliseconds, 1));
		}
	}
}
