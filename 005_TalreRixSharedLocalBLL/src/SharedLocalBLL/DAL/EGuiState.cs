using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The parts of the dashboard whose data changed in the agent since a GUI session last
	/// fetched them.
	/// </summary>
	[Serializable]
	[Flags]
	public enum EGuiState
	{
		None = 0,
		Tree = 1,
		Banners = 2,
		History = 4,
		Errors = 8,
		ScheduledTasks = 16,
		ScheduledRestoringTasks = 32,
		RestoreHistory = 64
	}
}
