using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// One revision's upload to one location, with what the upload worker needs of the revision.
	/// </summary>
	public class QueuedUpload
	{
		public int Id;
		public Guid RevisionGuid;
		public int LocationId;
		public bool ExpireInDays;
		public int ExpireLength;
		public int SqlServerId;
		public string SqlServerName;
		public string DatabaseName;
		public string FileName;
		public RevBackupType BackupType;
		public DateTime StartCreateUtc;
	}
}
