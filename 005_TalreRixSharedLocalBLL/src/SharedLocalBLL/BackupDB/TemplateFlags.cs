using System;

namespace TalreRix.SharedLocalBLL.BackupDB
{
	/// <summary>
	/// The substitutions a file name template may use beside the standard ones (server,
	/// database, backup type, date and time).
	/// </summary>
	[Flags]
	public enum TemplateFlags
	{
		None = 0,
		AgentMachineName = 1,
		AccountUserName = 2,
		UserVariable = 4
	}
}
