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

		private readonly Dictionary<QuotaLimit, long> _Quotas = new Dictionary<QuotaLimit, long>();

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

		/// <summary>
		/// A quota of the plan; 0 while the plan sets none (or is not known).
		/// </summary>
		public long GetQuotaValue(QuotaLimit what)
		{
			long value;
			return _Quotas.TryGetValue(what, out value) ? value : 0;
		}
	}
}
