using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A SQL Server whose revisions were uploaded to a storage location.
	/// </summary>
	[Serializable]
	public class UmsSqlServerInfo
	{
		public string Name;

		/// <summary>
		/// Download: its databases with uploaded revisions.
		/// </summary>
		public CloudDatabaseInfo[] Databases;

		// Scheduled restore: the cloud page's tree names the server and tells this
		// agent's servers from the others'.

		/// <summary>
		/// The agent that uploaded the server's revisions (of its first database).
		/// </summary>
		public Guid AgentId;

		public string DisplayName
		{
			get { return Name; }
		}
	}
}
