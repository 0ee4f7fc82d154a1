namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Agent options read under the account's names.
	/// </summary>
	public static class FavoriteOptionKeyName
	{
		/// <summary>
		/// The account's login; empty for an account of the agent's own (not registered).
		/// </summary>
		public const int AccountName = AgentOption.Login;
	}
}
