using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database with revisions uploaded to a storage location: Id is its place in the
	/// location's listing, which GetUploadedRevisions takes; AgentId the agent that uploaded them
	/// (the cloud storage keeps each agent's apart).
	/// </summary>
	[Serializable]
	public class CloudDatabaseInfo
	{
		public int Id;
		public string DatabaseName;
		public string SqlServerName;
		public Guid AgentId;
	}
}
