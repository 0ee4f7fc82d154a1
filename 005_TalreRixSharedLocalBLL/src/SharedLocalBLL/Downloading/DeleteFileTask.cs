namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Deletes the downloaded file after the restore; Anyway deletes it after a failed one too.
	/// </summary>
	public class DeleteFileTask : BaseTask
	{
		public string FileName { get; set; }

		public bool Anyway { get; set; }

		public DeleteFileTask()
		{
		}

		public DeleteFileTask(string fileName, bool anyway)
		{
			FileName = fileName;
			Anyway = anyway;
		}

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.DeleteFile; }
		}
	}
}
