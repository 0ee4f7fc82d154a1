using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.SharedLocalBLL.Utils
{
	/// <summary>
	/// The move of an account to the new (Azure) storage servers.
	/// </summary>
	public static class ToAzureUpgrading
	{
		/// <summary>
		/// Every plan but the subscription on the new storage servers keeps the old ones.
		/// </summary>
		public static bool NeedUpgrade(int planId)
		{
			return planId != AccountStateInfo.AzureSubscriptionPlanId;
		}
	}
}
