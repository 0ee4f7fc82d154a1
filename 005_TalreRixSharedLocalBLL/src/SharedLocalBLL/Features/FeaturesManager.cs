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
		/// The plan's limits by QuotaLimit: value and measure; a limit not known is 0 (none).
		/// </summary>
		private readonly Dictionary<QuotaLimit, KeyValuePair<long, CloudBLL.BLL.QuotaSizeType>> _Limits = new Dictionary<QuotaLimit, KeyValuePair<long, CloudBLL.BLL.QuotaSizeType>>();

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
		/// The current plan's limit; 0 without a plan. The account's state keeps one limit, the
		/// cloud storage (the plan's DiskUsage quota); the others are 0 until a plan gives them.
		/// </summary>
		public long GetQuotaValue(QuotaLimit limit)
		{
			KeyValuePair<long, CloudBLL.BLL.QuotaSizeType> value;
			if (_Limits.TryGetValue(limit, out value))
				return value.Key;
			if (limit != QuotaLimit.CloudStorage || Info.CurrentPlan == null)
				return 0;
			var quota = Info.CurrentPlan.Quotas.FirstOrDefault(x => x.QuotaCode == QuotaCode.DiskUsage);
			return quota == null ? 0 : quota.QuotaSize;
		}

		public CloudBLL.BLL.QuotaSizeType GetQuotaMeasure(QuotaLimit limit)
		{
			KeyValuePair<long, CloudBLL.BLL.QuotaSizeType> value;
			return _Limits.TryGetValue(limit, out value) ? value.Value : CloudBLL.BLL.QuotaSizeType.Unknown;
		}
	}
}
