using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// A limit of the account's plan that FeaturesManager.GetQuotaValue reads.
	/// </summary>
	[Serializable]
	public enum QuotaLimit
	{
		/// <summary>
		/// The cloud storage, in bytes.
		/// </summary>
		CloudStorage,

		/// <summary>
		/// Days that older versions of backed-up files are kept.
		/// </summary>
		Retention
	}
}
