/*
 * Names the dashboard banners the agent raises; each member's value counts up from Unknown's 0, so
 * inserting one renumbers those after it.
 */
using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The dashboard banners the agent raises.
	/// </summary>
	[Serializable]
	public enum BannerId
	{
		Unknown = 0,
		/// <summary>
		/// TrialPeriodExpired takes 1, so RecommendedToInstallUpdate ends at 9.
		/// </summary>
		TrialPeriodExpired,
		SubscriptionWillBeOverSoon,
		SubscriptionHasBeenExpired,
		LicenseHasBeenExpired,
		StorageWillBeExpiredSoon,
		StorageExpired,
		DiskSpaceOverdraft,
		NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance,
		RecommendedToInstallUpdate
	}
}
