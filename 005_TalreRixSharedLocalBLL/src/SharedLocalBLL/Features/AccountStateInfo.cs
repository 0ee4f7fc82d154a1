using System;
using CloudBLL.BLL;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// The state of the account an agent is activated under, as the agent keeps it (its account
	/// id, plan and cloud storage, configuration items 101-108); until the account is known it is
	/// neither paid nor registered and has no plan.
	/// </summary>
	[Serializable]
	public class AccountStateInfo
	{
		/// <summary>
		/// The plans the agent's account state tells apart: a trial, the free plan a trial falls
		/// back to, a subscription, and the subscription on the new (Azure) storage servers.
		/// </summary>
		public const int FreePlanId = 1, TrialPlanId = 2, SubscriptionPlanId = 3, AzureSubscriptionPlanId = 4;

		public int AccountId { get; set; }

		public bool IsPaid { get; set; }

		/// <summary>
		/// Whether the account is registered at the Customer Portal.
		/// </summary>
		public bool IsRegistered { get; set; }

		/// <summary>
		/// The agent keeps no names of the account's owner: these stay empty.
		/// </summary>
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string CompanyName { get; set; }

		/// <summary>
		/// Null until the agent is activated. The next plan is the one to buy; the previous one is
		/// the trial that is over.
		/// </summary>
		public AccountStateInfoBase CurrentPlan { get; set; }
		public AccountStateInfoBase NextPlan { get; set; }
		public AccountStateInfoBase PreviousPlan { get; set; }

		public int ActivatedAgentCount { get; set; }

		/// <summary>
		/// Days until the current plan's period ends (0 when it has ended or has no end).
		/// </summary>
		public int TrialOrSubscriptionRemainingDaysCount { get; set; }

		public long UsedDiskSpace { get; set; }

		/// <summary>
		/// Whether the current plan is in force: a trial or subscription before its end, a
		/// subscription within its grace period too.
		/// </summary>
		public bool PlanIsInForce { get; set; }

		/// <summary>
		/// The account state as activation stores it: a trial or subscription whose period ends
		/// at periodEndUtc (DateTime.MinValue: no end), the cloud storage quota in bytes. An
		/// account with a login is registered; accountId 0 is an agent never activated.
		/// </summary>
		public static AccountStateInfo Create(int accountId, bool isTrial, DateTime periodEndUtc, DateTime gracePeriodEndUtc,
			long usedDiskSpace, long diskSpaceQuota, string login, DateTime nowUtc)
		{
			var info = new AccountStateInfo();
			if (accountId == 0)
				return info;
			info.AccountId = accountId;
			info.IsRegistered = !string.IsNullOrEmpty(login);
			info.ActivatedAgentCount = 1;
			info.UsedDiskSpace = usedDiskSpace;
			DateTime? end = periodEndUtc == DateTime.MinValue ? (DateTime?)null : periodEndUtc;
			DateTime? grace = gracePeriodEndUtc == DateTime.MinValue ? (DateTime?)null : gracePeriodEndUtc;
			bool ended = end != null && end <= nowUtc;
			if (end != null && !ended)
				info.TrialOrSubscriptionRemainingDaysCount = (int)Math.Ceiling((end.Value - nowUtc).TotalDays);

			var subscription = Plan(SubscriptionPlanId, "Subscription", false, isTrial ? null : end, diskSpaceQuota);
			subscription.GracePeriodEndDate = isTrial ? null : grace;
			if (!isTrial)
			{
				info.CurrentPlan = subscription;
				info.IsPaid = true;
				info.PlanIsInForce = !ended || (grace != null && grace > nowUtc);
			}
			else if (!ended)
			{
				info.CurrentPlan = Plan(TrialPlanId, "Trial", true, end, diskSpaceQuota);
				info.PlanIsInForce = true;
			}
			else
			{
				info.PreviousPlan = Plan(TrialPlanId, "Trial", true, end, diskSpaceQuota);
				info.CurrentPlan = Plan(FreePlanId, "Free", false, null, diskSpaceQuota);
			}
			info.NextPlan = subscription;
			return info;
		}

		private static AccountStateInfoBase Plan(int id, string name, bool isTrial, DateTime? periodEndUtc, long diskSpaceQuota)
		{
			var plan = new AccountStateInfoBase { PlanId = id, PlanName = name, IsTrial = isTrial, PeriodEndDate = periodEndUtc };
			plan.Quotas.Add(new QuotaValuesInfoLite { QuotaCode = QuotaCode.DiskUsage, QuotaName = "Cloud storage", QuotaSize = diskSpaceQuota });
			return plan;
		}

		/// <summary>
		/// The account's web storage region: its kind and id (0 while none is chosen).
		/// </summary>
		public CloudBLL.BLL.StorageType AgentStorageType { get; set; }

		public int AgentStorageId { get; set; }
	}
}
