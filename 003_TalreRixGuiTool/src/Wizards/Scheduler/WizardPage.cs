/*
 * Scheduler wizard pages numbered from one, backup types Full, Diff and TranLog, and frequency
 * units where NoSet is minus one.
 */
namespace TalreRix.GuiTool.Wizards.Scheduler
{
	public enum WizardPage
	{
		Databases = 1,
		Schedule = 2,
		Destination = 3,
		RunScript = 4,
		Upload = 5,
        Options = 6,
        Credentials = 7,
        Notifications = 8
	}

	public enum BackupType
	{
		Full = 0,
		Diff = 1,
		TranLog = 2
	}

	public enum FrequencyMeasure
	{
		NoSet = -1,
		Minutes = 0,
		Hours = 1,
		Days = 2,
		Weeks = 3,
		Months = 4
	}
}
