using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// The quotas a subscription plan sets.
	/// </summary>
	[Serializable]
	public enum QuotaLimit
	{
		/// <summary>
		/// Days that older versions of backed-up files are kept.
		/// </summary>
		Retention
	}
}
