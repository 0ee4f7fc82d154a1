using System;
using System.Collections.Generic;
using System.Linq;
using CloudBLL.BLL;

namespace TalreRix.SharedLocalBLL.Features
{
	/// <summary>
	/// What the account an agent is activated under may do. An agent whose plan is not known
	/// (not activated, or the plan not received) may do nothing that a plan gates.
	/// </summary>
	[Serializable]
	public class FeaturesManager
	{
		public readonly Guid AgentId;

		private readonly HashSet<QuotaCanDo> _Allowed;

		/// <summary>
		/// The account's state, as the agent's handshake gives it.
		/// </summary>
		public readonly AccountStateInfo Info = new AccountStateInfo();

		/// <summary>
		/// The vendor's notification service sends only for a registered account.
		/// </summary>
		public bool CanUseNotifications
		{
			get { return Info.IsRegistered; }
		}

		/// <summary>
		/// A plan in force allows what it gates; what goes to the cloud storage needs a storage
		/// quota too.
		/// </summary>
		public FeaturesManager(Guid agentId, AccountStateInfo info)
		{
			AgentId = agentId;
			_Allowed = new HashSet<QuotaCanDo>();
			if (info == null)
				return;
			Info = info;
			if (!info.PlanIsInForce)
				return;
			bool hasStorage = GetQuotaValue(QuotaLimit.CloudStorage) > 0;
			foreach (QuotaCanDo what in Enum.GetValues(typeof(QuotaCanDo)))
				if (hasStorage || !NeedsCloudStorage(what))
					_Allowed.Add(what);
		}

		private static bool NeedsCloudStorage(QuotaCanDo what)
		{
			return what == QuotaCanDo.UploadBackup || what == QuotaCanDo.UploadDifferentialBackup
				|| what == QuotaCanDo.UploadTransactionLogBackup || what == QuotaCanDo.FileBackupFolder;
		}

		public bool CanDo(QuotaCanDo what)
		{
			return _Allowed.Contains(what);
		}

		/// <summary>
		/// The current plan's limit; 0 without a plan or where the plan names none. The account's
		/// state keeps one limit, the cloud storage (the plan's DiskUsage quota).
		/// </summary>
		public long GetQuotaValue(QuotaLimit limit)
		{
			var quota = GetQuota(limit);
			return quota == null ? 0 : quota.QuotaSize;
		}

		public QuotaSizeType GetQuotaMeasure(QuotaLimit limit)
		{
			var quota = GetQuota(limit);
			return quota == null ? QuotaSizeType.Unknown : quota.QuotaSizeType;
		}

		private QuotaValuesInfoLite GetQuota(QuotaLimit limit)
		{
			if (Info.CurrentPlan == null)
				return null;
			var code = limit == QuotaLimit.CloudStorage ? QuotaCode.DiskUsage
				: limit == QuotaLimit.MaxUploadsFull100 ? QuotaCode.BackupUpload
				: limit == QuotaLimit.MaxUploadsDifferential100 ? QuotaCode.DifferentialBackupUpload
				: limit == QuotaLimit.MaxUploadsTransLog100 ? QuotaCode.TransactionLogBackupUpload
				: QuotaCode.RetentionPeriod;
			return Info.CurrentPlan.Quotas.FirstOrDefault(x => x.QuotaCode == code);
		}
	}
}
