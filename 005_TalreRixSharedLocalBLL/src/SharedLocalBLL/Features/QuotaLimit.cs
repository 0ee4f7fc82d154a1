using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// A limit of the account's plan that FeaturesManager.GetQuotaValue reads (the cloud storage;
	/// how many uploads a day, ...).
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
		MaxUploadsTransLog100
	}
}
