/*
 * Dashboard tree actions, one enum for server nodes and one for database nodes; in both, Unknown
 * is zero, the default value.
 */
namespace TalreRix.GuiTool.UserControls
{
	public enum DashboardTreeServerAction
	{
		Unknown = 0,
		
        Reactivate,
        
        Backup,
		Restore,
		AddSchedule,
		RunScheduledBackup,

		Start,
		Stop,
	    EditRegistration,
	    DeleteRegistration,
        Refresh
	}

	
	public enum DashboardTreeDbAction
	{
		Unknown = 0,

		Backup,
		Restore,
		RunScheduledBackup,
		AddEditSchedule,
		DeleteFromHistory,
	    MakeActive
	}
}
