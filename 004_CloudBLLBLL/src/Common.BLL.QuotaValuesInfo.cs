/*
 * Three quota views. The full view keeps base and bonus sizes apart and adds a status, the admin
 * view adds a type, and the lite view has a single QuotaSize and is the one PlanForAgent.Quotas
 * uses.
 */
using System;

namespace CloudBLL.BLL
{
	[Serializable]
	public class QuotaValuesInfo
	{
		public int QuotaId { get; set; }
		public string QuotaName { get; set; }
		public QuotaCode QuotaCode { get; set; }
		public long QuotaBaseSize { get; set; }
		public long QuotaBonusSize { get; set; }
		public QuotaSizeType QuotaSizeType { get; set; }
		public QuotaStatus Status { get; set; }
	}

	[Serializable]
	public class QuotaValuesInfoForAdmin
	{
		public int QuotaId { get; set; }
		public string QuotaName { get; set; }
		public QuotaCode QuotaCode { get; set; }
		/// <summary>
		/// Both base sizes are nullable, so an account or plan with no value stays distinct from
		/// one set to 0.
		/// </summary>
		public Nullable<long> AccountQuotaBaseSize { get; set; }
		public Nullable<long> PlanQuotaBaseSize { get; set; }
		public long QuotaBonusSize { get; set; }
		public QuotaSizeType QuotaSizeType { get; set; }
		public QuotaType Type { get; set; }
	}

	[Serializable]
	public class QuotaValuesInfoLite
	{
		public string QuotaName { get; set; }
		public QuotaCode QuotaCode { get; set; }
		public long QuotaSize { get; set; }
		public QuotaSizeType QuotaSizeType { get; set; }
	}
}
