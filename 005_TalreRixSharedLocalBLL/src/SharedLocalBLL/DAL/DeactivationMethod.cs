using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How an agent leaves its account: the agent alone (the account and its backups stay), or
	/// the whole account with its backup history.
	/// </summary>
	[Serializable]
	public enum DeactivationMethod
	{
		None,
		DeactivateAgent,
		DeactivateAccount
	}
}
