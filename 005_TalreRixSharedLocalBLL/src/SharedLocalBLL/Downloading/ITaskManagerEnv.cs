using TalreRix.RepositoryBLL.ErrorListeners;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// What the program that runs the queue gives its tasks: error logging and the notifications.
	/// </summary>
	public interface ITaskManagerEnv
	{
		IErrorManager CreateErrorManager(string fileName);

		TaskExecutionResult ExecuteSendEmailTask(EmailNotifyTask task, IErrorManager errorManager);

		TaskExecutionResult ExecuteMsgBoxTask(ShowMsgBoxTask task, IErrorManager errorManager);

		/// <summary>
		/// Restores the task's revision, keeping what the program keeps of a restore.
		/// </summary>
		TaskExecutionResult ExecuteRestoreTask(RestoreDbTask task, IErrorManager errorManager);

		// download: where a download task's backup comes from

		bool SupportFtpDownload { get; }

		BaseDownloader GetFtpDownloader(IErrorManager errorManager, FlatSpyListener errorListener);

		/// <summary>
		/// The cloud storage as this program reaches it for the task.
		/// </summary>
		CloudDownloader GetCloudDownloader(DownloadTask task);
	}
}
