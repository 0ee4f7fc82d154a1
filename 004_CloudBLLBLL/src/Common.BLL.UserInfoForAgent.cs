/*
 * Account snapshot shaped for an agent: identity, account and agent status, the current plan and
 * earlier plans with their quotas, messages, disk space figures and the agent's storage
 * assignment.
 */
using System;
using System.Security.Cryptography;

using System.Collections.Generic;

namespace CloudBLL.BLL
{
	public sealed class UserInfoForAgent2
	{
		public int AccountId { get; set; }
		public string CompanyName { get; set; }

		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public bool IsSLAAccepted { get; set; }

		public AccountStatus Status { get; set; }

		public EntityStatus AgentStatus { get; set; }

		public bool IsPaid { get; set; }
		public bool IsBasic { get; set; }

		public int NumberOfActiveAgents { get; set; }
		public DateTime AccountInfoTimeStamp { get; set; }

		/// <summary>
		/// The current plan and the earlier plans share the PlanForAgent shape; PreviousPlans and
		/// Messages are null until assigned.
		/// </summary>
		public PlanForAgent CurrentPlan { get; set; }
		public List<PlanForAgent> PreviousPlans { get; set; }
		public List<AccountMessageStringInfo> Messages { get; set; }

		/// <summary>
		/// The two thresholds are ints, while UsedDiskSpace is a long, so comparing them needs no
		/// narrowing of the usage.
		/// </summary>
		public int DiskSpaceThresholdNonStrict { get; set; }
		public int DiskSpaceThreshold { get; set; }
		public long UsedDiskSpace { get; set; }
		public StorageType AgentStorageType { get; set; }
		public int AgentStorageId { get; set; }
	}

	/// <summary>
	/// The trial, period end and grace period end dates are nullable, so a plan can lack any of
	/// them, and quotas use the lite view with a single size.
	/// </summary>
	public sealed class PlanForAgent
	{
		public int PlanId { get; set; }
		public string PlanName { get; set; }
		public DateTime? TrialStartDate { get; set; }
		public DateTime? PeriodEndDate { get; set; }
		public DateTime? GracePeriodEndDate { get; set; }
		public bool IsTrial { get; set; }
		public PaymentType PaymentType { get; set; }
		public List<QuotaValuesInfoLite> Quotas { get; set; }
	}
}
