using System;
using System.Xml.Serialization;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// A task of the download/restore queue. The tasks of one job form a set under the Id of its
	/// first task (RootTaskId); PostActions holds, as XmlTaskWorker writes them, the tasks that
	/// join the set when this one has completed.
	/// </summary>
	[XmlInclude(typeof(DownloadTask))]
	[XmlInclude(typeof(EmailNotifyTask))]
	[XmlInclude(typeof(ShowMsgBoxTask))]
	[XmlInclude(typeof(RestoreDbTask))]
	[XmlInclude(typeof(ValidateIntegrityTask))]
	[XmlInclude(typeof(RunSqlScriptTask))]
	[XmlInclude(typeof(DeleteFileTask))]
	public abstract class BaseTask
	{
		public int Id { get; set; }

		public int RootTaskId { get; set; }

		public UniversalTaskStatus Status { get; set; }

		public string ResultLogMessage { get; set; }

		public DateTime DateStartedUtc { get; set; }

		public DateTime DateFinishedUtc { get; set; }

		/// <summary>
		/// The task's progress, so that an interrupted task can go on where it stopped.
		/// </summary>
		public string CurrentState { get; set; }

		public string PostActions { get; set; }

		public abstract UniversalTaskType Type { get; }

		/// <summary>
		/// The first task of that kind in the list, or null.
		/// </summary>
		public static T GetTask<T>(System.Collections.Generic.List<BaseTask> tasks) where T : BaseTask
		{
			foreach (var task in tasks)
				if (task is T)
					return (T)task;
			return null;
		}
	}
}
