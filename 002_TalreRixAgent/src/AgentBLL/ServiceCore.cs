using System.Collections.Generic;
using System.Threading;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
using TalreRix.AgentBLL.FilesBackup;
using TalreRix.AgentBLL.Uploading;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// The agent's working parts: its storages (opened, or created at their current version) and
	/// its worker threads.
	/// </summary>
	public class ServiceCore
	{
		public static ServiceCore Instance { get; private set; }

		public IErrorManager CoreErrorManager { get; private set; }

		public AgentConfig Config { get; private set; }

		public SettingsStorage Settings { get; private set; }

		/// <summary>
		/// The download/restore queue (restore job), kept in TaskQueue.xml, and its runner.
		/// </summary>
		public Restoring.AgentTaskQueue TaskQueueStorage { get; private set; }

		public TaskQueueManager TaskQueue { get; private set; }

		/// <summary>
		/// The workers StartAllThreads starts, the UMS pulse among them; each comes with its job.
		/// </summary>
		private readonly List<Thread> _Workers = new List<Thread>();

		private Thread _UmsPulseThread;

		/// <summary>
		/// The file backup job's worker.
		/// </summary>
		public FilesUploader FilesUploader { get; private set; }

		public ServiceCore(IErrorManager errorManager, AgentConfig config)
		{
			CoreErrorManager = errorManager;
			Config = config;
			Settings = SettingsStorage.Open();
			SettingsStorageFU.Open();
			SettingsStorageSR.Open();
			TaskQueueStorage = new Restoring.AgentTaskQueue(Restoring.AgentTaskQueue.GetDefaultFileName());
			TaskQueue = new TaskQueueManager(TaskQueueStorage, new Restoring.AgentTaskManagerEnv(errorManager));
			// upload: the revisions queued for upload go to their locations
			_Workers.Add(UploadWorker.CreateThread());
			FilesUploader = new FilesUploader(ConfigItems.DF_UMS_SERVICE_URL, errorManager);
			_Workers.Add(ThreadWorker.CreateBackgroundThread(FilesUploader.Run));
			// scheduled restore: each task's new revisions are queued for restore at its times
			_Workers.Add(Restoring.ScheduledRestoreWorker.CreateThread());
			Instance = this;
			_Workers.Add(new Scheduling.BackupScheduler(Settings).CreateThread(errorManager));
		}

		public void StartAllThreads()
		{
			lock (_Workers)
				foreach (var worker in _Workers)
					worker.Start();
		}

		public void StartOnlyUmsPulseThread(IErrorManager errorManager)
		{
			if (_UmsPulseThread != null)
				_UmsPulseThread.Start();
		}

		/// <summary>
		/// Workers are background threads; each is given a moment to end.
		/// </summary>
		public void StopAllThreads()
		{
			lock (_Workers)
				foreach (var worker in _Workers)
					if (worker.IsAlive)
						worker.Join(1000);
		}
	}
}
