namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Keeps a running task's progress, so that it can go on from there.
	/// </summary>
	public interface IProgressSaver
	{
		void SaveState(int taskId, long current, long total);

		long GetCurrentPos(int taskId);
	}
}
