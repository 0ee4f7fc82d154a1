using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CloudBLL.BLL;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Utils;
using UMS.SharedTypes;
using UmsForAgent;

namespace TalreRix.AgentBLL.FilesBackup
{
	/// <summary>
	/// The files download job: one at a time, it fetches the chosen files' versions from the
	/// cloud's file storage into their original paths or a folder, keeping or overwriting a file
	/// that exists as the job's rule says.
	/// </summary>
	public class FilesDownloader
	{
		private static readonly object _Lock = new object();
		private static FileDownloadStatusInfo _Status;
		private static volatile bool _Canceled;

		private readonly string _ServiceUrl;
		private readonly IErrorManager _ErrorManager;

		public FilesDownloader(string serviceUrl, IErrorManager errorManager)
		{
			_ServiceUrl = serviceUrl;
			_ErrorManager = errorManager;
		}

		/// <summary>
		/// The job and its progress; a job of status Unknown while the agent has had none.
		/// </summary>
		public static FileDownloadStatusInfo GetStatus()
		{
			lock (_Lock)
				return _Status ?? new FileDownloadStatusInfo { Task = new DownloadFileSetTask { Status = DownloadFileSetTaskStatus.Unknown } };
		}

		public static void Cancel()
		{
			lock (_Lock)
				if (IsRunning())
				{
					_Canceled = true;
					_Status.Task.Status = DownloadFileSetTaskStatus.Canceled;
				}
		}

		private static bool IsRunning()
		{
			return _Status != null && (_Status.Task.Status == DownloadFileSetTaskStatus.Pending || _Status.Task.Status == DownloadFileSetTaskStatus.Downloading);
		}

		/// <summary>
		/// Starts the job in the background; refused while another runs, and when the files were
		/// encrypted with another passphrase.
		/// </summary>
		public void Start(DownloadFileSetTask task)
		{
			FilesUploader.RequireActivated();
			lock (_Lock)
				if (IsRunning())
					throw new KnownException("A File Download Job is already running on this agent. Simultaneous downloads are not supported.");
			var files = GetFiles(task);
			FileDownloadStatusInfo status;
			lock (_Lock)
			{
				if (IsRunning())
					throw new KnownException("A File Download Job is already running on this agent. Simultaneous downloads are not supported.");
				task.Status = DownloadFileSetTaskStatus.Pending;
				status = _Status = new FileDownloadStatusInfo { Task = task, RemainingTimeTicks = -1, RemainingFiles = files.Length, RemainingDataLength = files.Sum(x => x.Size) };
				_Canceled = false;
			}
			ThreadWorker.CreateBackgroundThread(() => Download(status, files)).Start();
		}

		/// <summary>
		/// The chosen version of each file of the job's items.
		/// </summary>
		private DownloadedFileInfo[] GetFiles(DownloadFileSetTask task)
		{
			using (var service = new AuthenticationService(_ServiceUrl))
			{
				var files = service.GetFilesForDownload(SettingsStorage.Inst.Configuration.AgentID.GetValue(), task.AgentId, task.ItemIds,
					task.VersionType == DownloadFilesVersionType.PointInTime ? task.PointInTime.ToUniversalTime() : DateTime.MaxValue) ?? new DownloadedFileInfo[0];
				string passphraseHash = Cryptography.GetMd5Hash(task.Passphrase ?? string.Empty);
				if (files.Any(x => x.PassphraseHash != passphraseHash))
					throw new KnownException("The passphrase is not the one the files were encrypted with.");
				return files;
			}
		}

		/// <summary>
		/// Fetches the files, in the status given, to the job's end.
		/// </summary>
		private void Download(FileDownloadStatusInfo status, DownloadedFileInfo[] files)
		{
			var task = status.Task;
			try
			{
				var agentId = SettingsStorage.Inst.Configuration.AgentID.GetValue();
				using (var service = new AuthenticationService(_ServiceUrl))
				{
					long total = Math.Max(status.RemainingDataLength, 1);
					var watch = Stopwatch.StartNew();
					lock (_Lock)
						if (!_Canceled)
							task.Status = DownloadFileSetTaskStatus.Downloading;
					foreach (var file in files)
					{
						if (_Canceled)
							return;
						string target = GetTargetPath(task, file.FullName);
						status.CurrentFile = target;
						if (task.OverwriteFilesMode == OverwriteFilesVariant.Overwrite || !File.Exists(target))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(target));
							File.WriteAllBytes(target, Unpack(service.DownloadFileBlob(agentId, task.AgentId, file.BlobId), task.Passphrase, file.Compressed));
							File.SetLastWriteTimeUtc(target, file.LastModified.ToUniversalTime());
						}
						status.CompletedFiles++;
						status.CompletedDataLength += file.Size;
						status.RemainingFiles--;
						status.RemainingDataLength -= file.Size;
						status.Percent = (int)(100 * status.CompletedDataLength / total);
						if (status.CompletedDataLength > 0)
							status.RemainingTimeTicks = watch.Elapsed.Ticks * status.RemainingDataLength / status.CompletedDataLength;
					}
					status.Percent = 100;
					status.CurrentFile = string.Empty;
				}
				lock (_Lock)
					if (!_Canceled)
						task.Status = DownloadFileSetTaskStatus.Completed;
			}
			catch (Exception ex)
			{
				task.Error = ex.Message;
				task.Status = DownloadFileSetTaskStatus.Error;
				_ErrorManager.AddError(ex);
			}
		}

		/// <summary>
		/// The file's original path, or its path below TruncatedPath in the target folder.
		/// </summary>
		internal static string GetTargetPath(DownloadFileSetTask task, string fullName)
		{
			if (task.RestoreToOriginalPaths || string.IsNullOrEmpty(task.TargetFolder))
				return AgentPath.Normalize(fullName);
			string relative = fullName;
			if (!string.IsNullOrEmpty(task.TruncatedPath) && fullName.StartsWith(task.TruncatedPath + "\\", StringComparison.OrdinalIgnoreCase))
				relative = fullName.Substring(task.TruncatedPath.Length + 1);
			return Path.Combine(AgentPath.Normalize(task.TargetFolder), AgentPath.Normalize(relative).TrimStart(Path.DirectorySeparatorChar));
		}

		private static byte[] Unpack(byte[] content, string passphrase, bool compressed)
		{
			content = Cryptography.Decrypt(content, passphrase ?? string.Empty);
			if (!compressed)
				return content;
			using (var zip = new GZipStream(new MemoryStream(content), CompressionMode.Decompress))
			using (var unpacked = new MemoryStream())
			{
				zip.CopyTo(unpacked);
				return unpacked.ToArray();
			}
		}
	}
}
