using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// What the file backup job has backed up, a line for each of its paths. AllDataLoaded is
	/// false while the agent can't tell (no job, or the agent not activated).
	/// </summary>
	[Serializable]
	public class FileBackupStatusInfo
	{
		public bool AllDataLoaded;
		public FileSetTask Task;
		public FSItemInfo[] RootItems;
		public DateTime LastScanUtc;
	}
}
