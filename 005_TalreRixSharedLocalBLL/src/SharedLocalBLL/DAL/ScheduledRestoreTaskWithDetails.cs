using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A scheduled restore task of a SQL Server as the dashboard lists it; its fields come with
	/// the dashboard's restore section.
	/// </summary>
	[Serializable]
	public class ScheduledRestoreTaskWithDetails
	{
	}
}
