using System;
using System.Collections.Generic;
using System.Threading;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.Uploading
{
	/// <summary>
	/// The agent's upload worker: every few seconds each queued upload of a revision backed up
	/// successfully goes to its location; after an upload the database's copies there that the
	/// expiration period chosen for it outlived are removed.
	/// </summary>
	public static class UploadWorker
	{
		private static readonly TimeSpan Interval = TimeSpan.FromSeconds(3);

		public static Thread CreateThread()
		{
			return new Thread(Run) { IsBackground = true, Name = "Upload worker" };
		}

		private static void Run()
		{
			while (true)
			{
				try
				{
					UploadQueued(SettingsStorage.Inst);
				}
				catch (Exception ex)
				{
					if (ServiceCore.Instance != null)
						ServiceCore.Instance.CoreErrorManager.AddError(ex);
				}
				Thread.Sleep(Interval);
			}
		}

		public static void UploadQueued(SettingsStorage storage)
		{
			foreach (QueuedUpload upload in storage.Uploads.GetQueued())
			{
				storage.Uploads.SetStatus(upload.Id, UploadStatus.InProgress, null);
				GuiSessionStates.Raise(EGuiState.History);
				try
				{
					RevisionUploader uploader = RevisionUploader.Create(storage, upload.LocationId);
					uploader.Upload(upload);
					storage.Uploads.SetStatus(upload.Id, UploadStatus.Success, null);
					foreach (QueuedUpload expired in GetExpired(storage.Uploads.GetUploaded(upload.LocationId, upload.SqlServerId, upload.DatabaseName),
						upload.ExpireInDays, upload.ExpireLength, DateTime.UtcNow))
					{
						uploader.Delete(expired);
						storage.Uploads.Remove(expired.Id);
					}
				}
				catch (Exception ex)
				{
					storage.Uploads.SetStatus(upload.Id, UploadStatus.Failed, ex.Message);
					if (ServiceCore.Instance != null)
						ServiceCore.Instance.CoreErrorManager.AddError(ex);
				}
				GuiSessionStates.Raise(EGuiState.History);
			}
		}

		/// <summary>
		/// Of a database's copies on a location (newest first): those older than length days, or
		/// (inDays false) those older than the length-th newest full backup, whose backup set is
		/// the oldest kept. A length of 0 keeps every copy.
		/// </summary>
		public static List<QueuedUpload> GetExpired(QueuedUpload[] uploaded, bool inDays, int length, DateTime nowUtc)
		{
			var expired = new List<QueuedUpload>();
			if (length <= 0)
				return expired;
			int fullBackups = 0;
			foreach (QueuedUpload copy in uploaded)
			{
				if (inDays ? copy.StartCreateUtc < nowUtc.AddDays(-length) : fullBackups >= length)
					expired.Add(copy);
				if (copy.BackupType == RevBackupType.Full)
					fullBackups++;
			}
			return expired;
		}
	}
}
