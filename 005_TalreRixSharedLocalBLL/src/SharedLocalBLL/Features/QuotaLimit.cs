using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// A limit of the account's plan that FeaturesManager.GetQuotaValue reads: a value and a
	/// measure (how many uploads a day, ...).
	/// </summary>
	[Serializable]
	public enum QuotaLimit
	{
		/// <summary>
		/// The cloud storage, in bytes.
		/// </summary>
		CloudStorage,
		MaxUploadsFull100,
		MaxUploadsDifferential100,
		MaxUploadsTransLog100,

		/// <summary>
		/// Days that older versions of backed-up files are kept.
		/// </summary>
		Retention
	}
}
