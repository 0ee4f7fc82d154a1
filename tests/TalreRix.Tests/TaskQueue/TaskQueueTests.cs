using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.Forms;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using Xunit;

namespace TalreRix.Tests.TaskQueue
{
	/// <summary>
	/// The GUI's agent-less download/restore queue, created as Program.Main creates it. Its file's
	/// name is fixed on first use, so all these tests share one data folder.
	/// </summary>
	[Collection("Process environment")]
	public class TaskQueueTests : IDisposable
	{
		internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "talrerix-taskqueue-" + Guid.NewGuid());
		static readonly string StateFile = Path.Combine(Folder, "GuiTool", "taskQueueStates.xml");

		public TaskQueueTests()
		{
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, Folder);
			Assert.Equal(Path.GetDirectoryName(StateFile), AppInfo.GuiToolWorkFolder);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(Folder, true);
		}

		[Fact]
		public void APausedDownloadIsKeptWithItsProgressAcrossSaveAndReloadAndComesBackInterrupted()
		{
			var worker = new TaskQueueWorkerGui();
			Program.CreateTaskQueue(worker);
			var task = new DownloadTask { Status = UniversalTaskStatus.OnPause };
			worker.Insert(task);
			worker.SaveState(task.Id, 500, 1000);
			worker.SaveAllStatesToFile();
			Assert.True(File.Exists(StateFile));

			var reloaded = new TaskQueueWorkerGui();
			var queue = Program.CreateTaskQueue(reloaded);
			var state = Assert.Single(queue.GetDownloadRevisionStates().Value);
			Assert.Equal(task.Id, state.TaskId);
			Assert.Equal(UniversalTaskStatus.Interrupted, state.Status);
			Assert.Equal(500, reloaded.GetCurrentPos(task.Id));

			// Deleted from the list, the last task stays deleted at the next start.
			Assert.Null(queue.DeleteDownloadFromList(state.RootTaskId).Error);
			reloaded.SaveAllStatesToFile();
			Assert.Empty(new TaskQueueWorkerGui().GetAllTasks());
		}

		/// <summary>
		/// A restore waiting behind another task, cancelled as the Restore Manager asks it
		/// (CancelPending), ends canceled at once; the queue then runs the next one and not it.
		/// </summary>
		[Fact]
		public void ACancelledWaitingRestoreEndsCanceledAndIsNotRun()
		{
			var worker = new TaskQueueWorkerGui();
			var env = new TaskManagerEnvGui(string.Empty, string.Empty);
			var manager = new TaskQueueManager(worker, env);
			var queue = new ConsoleDownloadAdapter(worker, env, manager);
			var missing = Path.Combine(Folder, "missing.talrerix");
			var waiting = new RestoreDbTask(missing, string.Empty, Guid.Empty, DateTime.UtcNow, new ConnectionSettings(), new RestoringSettings());
			worker.Insert(waiting);
			Assert.Null(queue.ChangeDownloadStatus(waiting.Id, UniversalTaskStatus.CancelPending).Error);

			var next = manager.AddTasks(new XmlTaskWorker(null).ToXml(new List<BaseTask> { new RestoreDbTask(missing, string.Empty, Guid.Empty, DateTime.UtcNow, new ConnectionSettings(), new RestoringSettings()) }, false));
			for (int i = 0; i < 40 && queue.GetRestoreRevisionStates().Value.Single(t => t.TaskId == next).Status != UniversalTaskStatus.Failed; i++)
				Thread.Sleep(250);
			var states = queue.GetRestoreRevisionStates().Value;
			Assert.Equal(UniversalTaskStatus.Failed, states.Single(t => t.TaskId == next).Status);
			Assert.Equal(UniversalTaskStatus.Finished_Canceled, states.Single(t => t.TaskId == waiting.Id).Status);
		}

		[Fact]
		public void AFileThatDoesNotDecryptIsDeletedAndTheQueueStartsEmpty()
		{
			File.WriteAllText(StateFile, "<Tasks />");
			var worker = new TaskQueueWorkerGui();
			Assert.Empty(worker.GetAllTasks());
			Assert.False(File.Exists(StateFile));
		}
	}
}
