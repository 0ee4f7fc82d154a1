using System;
using System.Collections.Generic;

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
		/// The account's state; no call fills it yet, so it stays that of an unknown account.
		/// </summary>
		public readonly AccountStateInfo Info = new AccountStateInfo();

		/// <summary>
		/// The vendor's notification service sends only for a registered account.
		/// </summary>
		public bool CanUseNotifications
		{
			get { return Info.IsRegistered; }
		}

		public FeaturesManager(Guid agentId, IEnumerable<QuotaCanDo> allowed)
		{
			AgentId = agentId;
			_Allowed = new HashSet<QuotaCanDo>(allowed ?? new QuotaCanDo[0]);
		}

		public bool CanDo(QuotaCanDo what)
		{
			return _Allowed.Contains(what);
		}

		public long GetQuotaValue(QuotaLimit limit)
		{
			KeyValuePair<long, CloudBLL.BLL.QuotaSizeType> value;
			return _Limits.TryGetValue(limit, out value) ? value.Key : 0;
		}

		public CloudBLL.BLL.QuotaSizeType GetQuotaMeasure(QuotaLimit limit)
		{
			KeyValuePair<long, CloudBLL.BLL.QuotaSizeType> value;
			return _Limits.TryGetValue(limit, out value) ? value.Value : CloudBLL.BLL.QuotaSizeType.Unknown;
		}
	}
}
