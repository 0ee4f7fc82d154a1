/*
 * User information variants built on UserInfo<T>, where T picks the quota type: full quotas, lite
 * quotas with the account's earlier states, and an admin view. The admin view adds manager actions
 * and state, storage usage and sizes, and agent counts. UserInfoBase holds the plan name and
 * nullable trial and grace dates.
 */
using System;
using System.Collections.Generic;

namespace CloudBLL.BLL
{
    public class UserInfoBase
    {
        public string PlanName { get; set; }
        public DateTime? TrialStartDate { get; set; }
        public DateTime? TrialEndDate { get; set; }
        public DateTime? GracePeriodEndDate { get; set; }
    }

    public class UserInfo : UserInfo<QuotaValuesInfo>
    {
    }

    public class UserInfoLite : UserInfo<QuotaValuesInfoLite>
    {
        /// <summary>
        /// Earlier account states as AccountStateInfoBase items; the list is not created here, so
        /// it may be null.
        /// </summary>
        public List<AccountStateInfoBase> PrevStates { get; set; }
    }

    public class UserInfoForAdmin : UserInfo<QuotaValuesInfoForAdmin>
    {
        public int? StarId { get; set; }

        public AccountManagerActions AvailableActions { get; set; }
        public AccountManagerState AccountState { get; set; }

        public bool UsedStorageService { get; set; }
        public bool UsedAzure { get; set; }

        public long UsedAzureSize { get; set; }
        public long UsedStorageServiceSize { get; set; }

        public int AliveAgentsCount { get; set; }
        public int TotalAgentsCount { get; set; }
        public int ScheduledAgentsCount { get; set; }
    }
}
