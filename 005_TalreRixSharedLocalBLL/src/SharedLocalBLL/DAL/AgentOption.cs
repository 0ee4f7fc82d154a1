namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Ids of the agent's options that the GUI reads and writes (GetOption/SetOption) as text;
	/// ids 1 and 2 are the agent's own.
	/// </summary>
	public static class AgentOption
	{
		public const int Login = 101;

		public const int Pass = 102;

		public const int ValidateIntegrity = 103;

		public const int ValidationCpuUsage = 104;

		public const int DoNotSendErrorReports = 105;

		public const int DisableAD = 106;

		public const int StoreHistoryLengthInMonths = 107;

		public const int FileBackupEnabled = 108;
	}
}
