using System;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// A plan's limits that have a value and a measure (how many uploads a day, ...).
	/// </summary>
	[Serializable]
	public enum QuotaLimit
	{
		MaxUploadsFull100,
		MaxUploadsDifferential100,
		MaxUploadsTransLog100
	}
}
