using System;
using System.IO;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.RepositoryBLL;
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
			var states = Program.CreateTaskQueue(reloaded).GetDownloadRevisionStates().Value;
			var state = Assert.Single(states);
			Assert.Equal(task.Id, state.TaskId);
			Assert.Equal(UniversalTaskStatus.Interrupted, state.Status);
			Assert.Equal(500, reloaded.GetCurrentPos(task.Id));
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
