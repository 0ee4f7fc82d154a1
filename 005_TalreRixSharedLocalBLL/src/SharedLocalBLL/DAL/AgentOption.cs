namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Ids of the agent's options that the GUI reads and writes (GetOption/SetOption) as text;
	/// ids 1 to 3 and 101 on are the agent's own.
	/// </summary>
	public static class AgentOption
	{
		public const int Login = 201;

		public const int Pass = 202;

		public const int ValidateIntegrity = 203;

		public const int ValidationCpuUsage = 204;

		public const int DoNotSendErrorReports = 205;

		public const int DisableAD = 206;

		public const int StoreHistoryLengthInMonths = 207;

		public const int FileBackupEnabled = 208;
	}
}
