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

		/// <summary>
		/// The account's web storage region: its kind and id (0 while none is chosen).
		/// </summary>
		public CloudBLL.BLL.StorageType AgentStorageType { get; set; }

		public int AgentStorageId { get; set; }
	}
}
