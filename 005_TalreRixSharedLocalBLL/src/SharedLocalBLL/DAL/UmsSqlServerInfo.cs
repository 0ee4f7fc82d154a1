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
		/// Download (issue 15): its databases with uploaded revisions.
		/// </summary>
		public CloudDatabaseInfo[] Databases;
	}
}
