using System;
using System.IO;
using TalreRix.RepositoryBLL.Utils;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Downloads a download task's backup from its storage into the task's target, going on from
	/// the progress saved for the task. Between chunks it asks for the task's status: a task paused
	/// stops with its progress kept, a task canceled stops and its file is deleted.
	/// </summary>
	public abstract class BaseDownloader
	{
		private const int ChunkSize = 64 * 1024;

		/// <summary>
		/// The storage's name of the revision's file; size is its length in bytes.
		/// </summary>
		protected abstract string FindRemoteFile(DownloadTask task, out long size);

		protected abstract Stream OpenRead(DownloadTask task, string remoteFile, long offset);

		public TaskExecutionResult Download(DownloadTask task, IProgressSaver progress, Func<UniversalTaskStatus> status)
		{
			long size;
			string remoteFile = FindRemoteFile(task, out size);
			if (string.IsNullOrEmpty(Path.GetFileName(task.TargetPath)))
				task.TargetPath = Path.Combine(task.TargetPath, remoteFile);
			string target = task.TargetPath;
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			long pos = progress != null ? Math.Max(0, progress.GetCurrentPos(task.Id)) : 0;
			if (!File.Exists(target) || new FileInfo(target).Length < pos || pos > size)
				pos = 0;
			var stoppedAs = UniversalTaskStatus.Completed;
			using (var file = new FileStream(target, pos > 0 ? FileMode.Open : FileMode.Create, FileAccess.Write))
			{
				file.SetLength(pos);
				file.Position = pos;
				if (pos < size)
				{
					var source = OpenRead(task, remoteFile, pos);
					try
					{
						var buffer = new byte[ChunkSize];
						int read;
						while (stoppedAs == UniversalTaskStatus.Completed && pos < size && (read = source.Read(buffer, 0, buffer.Length)) > 0)
						{
							file.Write(buffer, 0, read);
							pos += read;
							if (progress != null)
								progress.SaveState(task.Id, pos, size);
							var now = status();
							if (now == UniversalTaskStatus.OnPause || now == UniversalTaskStatus.Finished_Canceled || now == UniversalTaskStatus.CancelPending)
								stoppedAs = now == UniversalTaskStatus.OnPause ? now : UniversalTaskStatus.Finished_Canceled;
						}
					}
					finally
					{
						Close(source);
					}
				}
			}
			if (stoppedAs == UniversalTaskStatus.OnPause)
				return new TaskExecutionResult(stoppedAs, string.Format("Paused after {0} of {1} bytes.", pos, size));
			if (stoppedAs == UniversalTaskStatus.Finished_Canceled)
			{
				IoWorker.DeleteFile(target);
				if (progress != null)
					progress.SaveState(task.Id, 0, size);
				return new TaskExecutionResult(stoppedAs, "The download was canceled.");
			}
			if (pos < size)
				throw new KnownException(string.Format("The storage sent {0} of the {1} bytes of {2}.", pos, size, remoteFile));
			return new TaskExecutionResult(UniversalTaskStatus.Completed, string.Format("The backup was downloaded to {0}.", target));
		}

		/// <summary>
		/// A transfer stopped halfway may be refused by its server on closing; the file is kept as
		/// far as it came.
		/// </summary>
		private static void Close(Stream source)
		{
			try
			{
				source.Dispose();
			}
			catch (Exception)
			{
			}
		}
	}
}
