/*
 * Serializable snapshot of an account's plan, trial, period and grace-period dates, trial flag and
 * payment type, with its quotas. The constructor starts Quotas as an empty list, so callers can
 * add items without a null check.
 */
using System;
using System.Collections.Generic;

namespace CloudBLL.BLL
{
    [Serializable]
    public class AccountStateInfoBase
    {
        public int PlanId { get; set; }
        public string PlanName { get; set; }
        public DateTime? TrialStartDate { get; set; }
        public DateTime? PeriodEndDate { get; set; }
        public DateTime? GracePeriodEndDate { get; set; }
        public bool IsTrial { get; set; }
        public PaymentType PaymentType { get; set; }

        public List<QuotaValuesInfoLite> Quotas { get; set; }
        public AccountStateInfoBase()
        {
            this.Quotas = new List<QuotaValuesInfoLite>();
        }
    }
}
