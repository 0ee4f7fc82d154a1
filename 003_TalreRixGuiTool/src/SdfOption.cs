using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool
{
	/// <summary>
	/// The agent's options that the Options dialog reads through an SdfSession.
	/// </summary>
	static class SdfOption
	{
		public const int Login = AgentOption.Login;

		public const int Pass = AgentOption.Pass;

		public const int ValidateIntegrity = AgentOption.ValidateIntegrity;

		public const int ValidationCpuUsage = AgentOption.ValidationCpuUsage;

		public const int DoNotSendErrorReports = AgentOption.DoNotSendErrorReports;

		public const int DisableAD = AgentOption.DisableAD;

		public const int StoreHistoryLengthInMonths = AgentOption.StoreHistoryLengthInMonths;
	}
}
