using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// The state of the account an agent is activated under; until the account is known it is
	/// neither paid nor registered.
	/// </summary>
	[Serializable]
	public class AccountStateInfo
	{
		public bool IsPaid { get; set; }

		/// <summary>
		/// Whether the account is registered at the Customer Portal.
		/// </summary>
		public bool IsRegistered { get; set; }
	}
}
