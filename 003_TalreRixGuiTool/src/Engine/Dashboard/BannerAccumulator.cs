/*
 * Collects the banner messages each agent reports and merges them into one filtered, sorted list
 * of dashboard banners, and records the user's dismissals. UpdateBannerForAgent replaces an
 * agent's set under a lock that every instance shares. GetAllBanners drops sets for agents no
 * longer in the agent store and keeps the newest copy of each banner ID. It builds typed banners
 * with buttons through PrepareDashboardBanner, then FilterBanners applies display rules. Those
 * rules read and reset remembered values in the IBannerInfoSaver, which the Dismiss methods write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Workers;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class BannerAccumulator
    {
        private readonly AgentListStore _Agents;
        
        /// <summary>
        /// Keyed by agent ID, with at most one set per agent, because UpdateBannerForAgent removes
        /// any existing entry before adding.
        /// </summary>
        private readonly Dictionary<Guid, AgentBannerSet> AgentBannerSets;
        private readonly IBannerInfoSaver _InfoSaver;
        /// <summary>
        /// Static, so this lock is shared by every BannerAccumulator instance, not just this one.
        /// </summary>
        private static readonly object _Locker = new object();

        public BannerAccumulator(AgentListStore agents, IBannerInfoSaver infoSaver)
        {
            _Agents = agents;
            AgentBannerSets = new Dictionary<Guid, AgentBannerSet>();
            _InfoSaver = infoSaver;
        }

        /// <summary>
        /// Replaces the agent's previous banner list rather than merging with it. The list
        /// reference is stored as given and stamped with local time, which GetAllBanners uses to
        /// pick the newest copy when several agents report the same banner.
        /// </summary>
        public void UpdateBannerForAgent(Guid agentId, IList<BannerMessage> banners)
        {
            lock (_Locker)
            {
                // Remove-then-Add is needed because Dictionary.Add throws on an existing key.
                if (AgentBannerSets.ContainsKey(agentId))
                {
                    AgentBannerSets.Remove(agentId);
                }
                AgentBannerSets.Add(agentId, new AgentBannerSet
                    {
                        DateUpdated = DateTime.Now,
                        Messages = banners,
                        AgentId = agentId
                    });
            }
        }

        /// <summary>
        /// Returns banners by severity descending, then by ID. Only IDs that FilterBanners tests
        /// can appear in the result. An ID that PrepareDashboardBanner's button switch does not
        /// list throws NotSupportedException out of this method.
        /// </summary>
        public IList<DashboardBanner> GetAllBanners()
        {
            var banners = new Dictionary<BannerId, DashboardBanner>(); // uniques
            var bannersDateUpdated = new Dictionary<BannerId, DateTime>(); // uniques
            List<Guid> agentsCannotUpload = null;
            lock (_Locker)
            {
                // Keys are copied to an array first so that entries can be removed from the
                // dictionary inside the loop.
                var agentIds = AgentBannerSets.Select(x => x.Key).ToArray();
                foreach (var agentId in agentIds)
                {
                    // An agent counts as present only when it has Features and Features.AgentId
                    // matches; agents with null Features never match.
                    var agent = _Agents.AllAgents.Where(x => x.Features != null && x.Features.AgentId == agentId).FirstOrDefault();
                    if (agent == null)
                    {
                        // Remove info about missing agent servers
                        AgentBannerSets.Remove(agentId);
                    }
                }
                foreach (var item in AgentBannerSets.Values)
                {
                    foreach (var banner in item.Messages)
                    {
                        DateTime dateUpdated;
                        // The first copy of an ID is always taken, and a later copy replaces it
                        // only if its set is strictly newer. Example: agent A updated at 10:00 and
                        // agent B at 10:05 both report StorageExpired, so B's copy wins in either
                        // order. With equal timestamps, the set enumerated first keeps it.
                        if (!bannersDateUpdated.TryGetValue(banner.Id, out dateUpdated) || item.DateUpdated > dateUpdated)
                        {
                            var dashboardBanner = PrepareDashboardBanner(banner, item.AgentId);
                            if (dashboardBanner != null)
                            {
                                banners[banner.Id] = dashboardBanner;
                                bannersDateUpdated[banner.Id] = item.DateUpdated;
                            }
                        }
                        // Every agent reporting this banner is collected, not only the one whose
                        // copy won, so that the message can name all affected servers.
                        if (banner.Id == BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance)
                        {
                            if (agentsCannotUpload == null)
                            {
                                agentsCannotUpload = new List<Guid>();
                            }
                            agentsCannotUpload.Add(item.AgentId);
                        }
                    }
                }
            }
            {
                // Filtering and sorting run after the lock is released, on the local dictionaries,
                // although FilterBanners still reads and writes the info saver.
                var result = FilterBanners(banners, agentsCannotUpload);
                result.Sort(delegate(DashboardBanner a, DashboardBanner b)
                        {
                            // Negating CompareTo gives descending severity. Ties fall back to ID
                            // order, so the output order is the same between calls.
                            var compare = -a.Severity.CompareTo(b.Severity);
                            if (compare != 0)
                            {
                                return compare;
                            }
                            return a.Id.CompareTo(b.Id);
                        });
                return result;
            }
        }

        /// <summary>
        /// Builds the visible list in a fixed order and applies precedence between the expiry
        /// banners. LicenseHasBeenExpired suppresses SubscriptionHasBeenExpired and clears the
        /// remembered values of both other expiry banners. A present SubscriptionHasBeenExpired
        /// clears StorageExpired's memory, and StorageExpired clears SubscriptionHasBeenExpired's.
        /// </summary>
        private List<DashboardBanner> FilterBanners(Dictionary<BannerId, DashboardBanner> uniqueBanners, List<Guid> agentsCannotUpload)
        {
            var result = new List<DashboardBanner>();
            if (uniqueBanners.ContainsKey(BannerId.LicenseHasBeenExpired))
            {
                result.Add(uniqueBanners[BannerId.LicenseHasBeenExpired]);
                _InfoSaver.Reset(BannerId.SubscriptionHasBeenExpired);
                _InfoSaver.Reset(BannerId.StorageExpired);
            }
            if (uniqueBanners.ContainsKey(BannerId.SubscriptionHasBeenExpired) && !uniqueBanners.ContainsKey(BannerId.LicenseHasBeenExpired))
            {
                var banner = uniqueBanners[BannerId.SubscriptionHasBeenExpired];
                // A Warning-severity subscription banner has its memory reset at once, so the
                // following GetValue reads 0 and the banner is shown.
                if (banner.Severity == BannerSeverity.Warning)
                {
                    _InfoSaver.Reset(BannerId.SubscriptionHasBeenExpired);
                }
                // Any positive stored value means the user dismissed this banner within the
                // saver's retention period.
                bool wasShown = _InfoSaver.GetValue(BannerId.SubscriptionHasBeenExpired) > 0;
                if (!wasShown)
                {
                    result.Add(uniqueBanners[BannerId.SubscriptionHasBeenExpired]);
                }
                _InfoSaver.Reset(BannerId.StorageExpired);
            }
            if (uniqueBanners.ContainsKey(BannerId.StorageExpired))
            {
                bool wasShown = _InfoSaver.GetValue(BannerId.StorageExpired) > 0;
                if (!wasShown)
                {
                    result.Add(uniqueBanners[BannerId.StorageExpired]);
                }
                _InfoSaver.Reset(BannerId.SubscriptionHasBeenExpired);
            }
            if (uniqueBanners.ContainsKey(BannerId.DiskSpaceOverdraft))
            {
                bool add = true;
                var banner = (DiskSpaceOverdraftDashboardBanner)uniqueBanners[BannerId.DiskSpaceOverdraft];
                // Example with ThresholdNonStrict 80 and Threshold 90: at 75% the memory is reset
                // and nothing shows. At 84% with 85 remembered, it stays hidden. At 86% it shows
                // again, and at 90% or more it always shows.
                if (banner.Percents < banner.ThresholdNonStrict)
                {
                    _InfoSaver.Reset(banner.Id);
                    add = false; // don't display actual banner if like 80% not reached yet
                }
                else
                {
                    int remember = _InfoSaver.GetValue(banner.Id);
                    // A remembered value hides the banner only below the strict threshold and only
                    // while usage has not risen past the value saved by DismissDiskSpaceBanner.
                    if (banner.Percents < banner.Threshold && remember > 0 && remember >= banner.Percents)
                    {
                        // banner with lower ratio than last shown is filtered out
                        add = false;
                    }
                }
                if (add)
                {
                    result.Add(banner);
                }
            }
            // agentsCannotUpload is filled by GetAllBanners whenever this ID is seen, so in
            // practice both conditions hold together.
            if (uniqueBanners.ContainsKey(BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance) && agentsCannotUpload != null)
            {
                var banner = uniqueBanners[BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance];
                // The banner's Message is changed in place: the template's {0} placeholder
                // receives the server list.
                banner.Message = GetMessageForBanner_NotEnoughSpaceInCloudForUpload(banner.Message, agentsCannotUpload);
                result.Add(banner);
            }
            AddBanner_SubscriptionWillBeOverSoon(uniqueBanners, result);
            if (uniqueBanners.ContainsKey(BannerId.StorageWillBeExpiredSoon))
            {
                result.Add(uniqueBanners[BannerId.StorageWillBeExpiredSoon]);
            }
            if (uniqueBanners.ContainsKey(BannerId.TrialPeriodExpired))
            {
                result.Add(uniqueBanners[BannerId.TrialPeriodExpired]);
            }
            // Shown only while no positive dismissal value is remembered.
            if (uniqueBanners.ContainsKey(BannerId.RecommendedToInstallUpdate) && _InfoSaver.GetValue(BannerId.RecommendedToInstallUpdate) <= 0)
            {
                result.Add(uniqueBanners[BannerId.RecommendedToInstallUpdate]);
            }
            return result;
        }

        /// <summary>
        /// Adds the banner only when NeedNotify_SubscriptionWillBeOverSoon allows it, comparing
        /// today's remaining days with those stored at dismissal. A banner that is not the derived
        /// type is skipped.
        /// </summary>
        private void AddBanner_SubscriptionWillBeOverSoon(Dictionary<BannerId, DashboardBanner> uniqueBanners, List<DashboardBanner> dashboardBanners)
        {
            DashboardBanner dashboardBanner;
            if (!uniqueBanners.TryGetValue(BannerId.SubscriptionWillBeOverSoon, out dashboardBanner))
            {
                return;
            }
            var dashboardBanner_SubscriptionWillBeOverSoon = dashboardBanner as DashboardBanner_SubscriptionWillBeOverSoon;
            if (dashboardBanner_SubscriptionWillBeOverSoon == null)
            {
                return;
            }
            var daysRemaining = dashboardBanner_SubscriptionWillBeOverSoon.RemainingDays;
            var daysWhenDismissed = _InfoSaver.GetValue(BannerId.SubscriptionWillBeOverSoon);
            var needToNotify = NeedNotify_SubscriptionWillBeOverSoon(daysRemaining, daysWhenDismissed);
            if (needToNotify)
            {
                dashboardBanners.Add(uniqueBanners[BannerId.SubscriptionWillBeOverSoon]);
            }
        }

        /// <summary>
        /// Decides whether a dismissed "will be over soon" banner reappears. Never dismissed (0)
        /// gives show. Dismissed at 10 days and now 10 or more gives hide. Dismissed at 20 and now
        /// 12 gives show, having entered the 14-day window. Dismissed at 12 and now 10 gives hide
        /// until 7 or fewer remain. Dismissed at 20 and now 16 gives hide.
        /// </summary>
        public static bool NeedNotify_SubscriptionWillBeOverSoon(int daysRemaining, int daysWhenDismissed)
        {
            if (daysWhenDismissed <= 0)
            {
                return true; // Not dismissed yet
            }
            if (daysWhenDismissed <= daysRemaining)
            {
                return false; // no new information. Hiding message 
            }
            if (daysRemaining <= 7)
            {
                return true; // time to notify
            }
            if (daysRemaining <= 14)
            {
                return daysWhenDismissed > 14;
            }
            return false;
        }

        /// <summary>
        /// Produces the text inserted into the template. It joins with commas the display names of
        /// all SQL servers of the listed agents, then adds the singular or plural word depending on
        /// the name count.
        /// </summary>
        private string GetMessageForBanner_NotEnoughSpaceInCloudForUpload(string format, List<Guid> agentIds)
        {
            var serverNames = new List<string>();
            foreach (var agent in _Agents.AllAgents)
            {
                if (agent.Features != null && agentIds.Contains(agent.Features.AgentId))
                {
                    foreach (var server in agent.SqlServers)
                    {
                        serverNames.Add(server.SqlServerInfo.DisplayName);
                    }
                }
            }
            var list = string.Format("{0} {1}", string.Join(", ", serverNames.ToArray()), serverNames.Count > 1 ? " servers" : " server");
            return string.Format(format, list);
        }

        /// <summary>
        /// Creates the typed subclass that later filtering needs (disk percentages, remaining days,
        /// update URL) and attaches buttons by ID. Info-severity variants of several banners also
        /// get a Dismiss button.
        /// </summary>
        private DashboardBanner PrepareDashboardBanner(BannerMessage banner, Guid agentId)
        {
            DashboardBanner result;
            switch(banner.Id)
            {
                case BannerId.DiskSpaceOverdraft:
                    result = new DiskSpaceOverdraftDashboardBanner(banner);
                    break;
                case BannerId.SubscriptionWillBeOverSoon:
                    result = new DashboardBanner_SubscriptionWillBeOverSoon(banner);
                    break;
                case BannerId.RecommendedToInstallUpdate:
                    result = new DashboardBanner_RecommendedToInstallUpdate(banner);
                    break;
                default:
                    result = new DashboardBanner(banner);
                    break;
            }
            switch (banner.Id)
            {
                case BannerId.LicenseHasBeenExpired: 
                    result.Buttons = GetLoginAndDismissButtons("Purchase");
                    break;
                case BannerId.SubscriptionHasBeenExpired: 
                    if (banner.Severity == BannerSeverity.Info)
                    {
                        result.Buttons = GetLoginAndDismissButtons("Purchase");
                    }
                    else
                    {
                        result.Buttons = GetLoginButton("Purchase");
                    }
                    break;
                case BannerId.StorageExpired:
                    result.Buttons = GetLoginAndDismissButtons("Purchase");
                    break;
                case BannerId.SubscriptionWillBeOverSoon:
                    if (banner.Severity == BannerSeverity.Info)
                    {
                        result.Buttons = GetLoginAndDismissButtons("Renew");
                    }
                    else
                    {
                        result.Buttons = GetLoginButton("Renew");
                    }
                    break;
                case BannerId.StorageWillBeExpiredSoon:
                    result.Buttons = GetLoginButton("Renew");
                    break;
                case BannerId.DiskSpaceOverdraft:
                    if (banner.Severity == BannerSeverity.Info)
                    {
                        result.Buttons = GetLoginAndDismissButtons("Upgrade");
                    }
                    else
                    {
                        result.Buttons = GetLoginButton("Upgrade");
                    }
                    break;
                case BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance:
                    result.Buttons = GetLoginButton("Upgrade");
                    break;
                case BannerId.TrialPeriodExpired:
                    // Only this banner uses the UpgradeToAzure action instead of Login.
                    result.Buttons = new[] { new BannerButton { Action = BannerAction.UpgradeToAzure, Text = "Upgrade" } };
                    break;
                case BannerId.RecommendedToInstallUpdate:
                    var updateBanner = new DashboardBanner_RecommendedToInstallUpdate(banner);
                    // The buttons depend on the URL and dismiss flag parsed from the banner's
                    // parameters.
                    result.Buttons = GetButtonsForVersionApplicability(updateBanner);
                    break;
                default: throw new NotSupportedException(banner.Id.ToString());
            }
            return result;
        }

        /// <summary>
        /// Offers Details only when a URL was parsed, Upgrade always, and Dismiss only when
        /// CanBeDismissed is set.
        /// </summary>
        public BannerButton[] GetButtonsForVersionApplicability(DashboardBanner_RecommendedToInstallUpdate banner)
        {
            var buttons = new List<BannerButton>();
            if (!string.IsNullOrEmpty(banner.Url))
            {
                buttons.Add(new BannerButton { Action = BannerAction.Url, Text = "Details"});
            }
            buttons.Add(new BannerButton { Action = BannerAction.CheckUpdates, Text = "Upgrade" });
            if (banner.CanBeDismissed)
            {
                buttons.Add(new BannerButton { Action = BannerAction.Dismiss, Text = "Dismiss" });
            }
            return buttons.ToArray();
        }

        private BannerButton[] GetLoginButton(string buttonText)
        {
            return new[] { new BannerButton { Action = BannerAction.Login, Text = buttonText } };
        }

        private BannerButton[] GetLoginAndDismissButtons(string buttonText)
        {
            return new[] { 
                new BannerButton { Action = BannerAction.Login, Text = buttonText }, 
                new BannerButton { Action = BannerAction.Dismiss, Text = "Dismiss" } 
            };
        }

        /// <summary>
        /// Stores the current percentage rounded up to the next multiple of 5 and capped at
        /// Threshold, so FilterBanners hides the banner until usage rises past it. With Threshold
        /// 90: 83 saves 85, 88 saves 90, and 93 rounds to 95 and is capped to 90. Exact multiples
        /// of 5 are saved unchanged. Nothing is saved if any of the three values is 0.
        /// </summary>
        public void DismissDiskSpaceBanner(DiskSpaceOverdraftDashboardBanner banner)
        {
            if (banner.Percents == 0 || banner.Threshold == 0 || banner.ThresholdNonStrict == 0)
            {
                return;
            }
            int valueToSave;
            if (banner.Percents % 5 == 0)
            {
                valueToSave = banner.Percents;
            }
            else
            {
                valueToSave = ((banner.Percents / 5) + 1) * 5;
                if (valueToSave > banner.Threshold)
                {
                    valueToSave = banner.Threshold;
                }
            }
            _InfoSaver.Save(banner.Id, valueToSave);
        }

        /// <summary>
        /// Records a dismissal. LicenseHasBeenExpired is not stored; its message is removed from
        /// each agent's cached list, so it returns only when an agent reports it again.
        /// SubscriptionWillBeOverSoon stores the remaining days for NeedNotify to compare. Every
        /// other ID stores 1, which the wasShown checks treat as dismissed.
        /// </summary>
        public void DismissBanner(BannerId id)
        {
            switch (id)
            {
                case BannerId.LicenseHasBeenExpired:
                    // Remove data from cache if banner is dismissed
                    foreach (var item in AgentBannerSets.Values)
                    {
                        foreach (var banner in item.Messages)
                        {
                            if (banner.Id == id)
                            {
                                item.Messages.Remove(banner);
                                // Breaking right after Remove stops enumeration of a list that was
                                // just changed.
                                break;
                            }
                        }
                    }
                    break;
                case BannerId.SubscriptionWillBeOverSoon:
                    // Uses the first matching message across agents in dictionary order; nothing
                    // is saved if no agent currently reports it.
                    BannerMessage foundBanner = FindBannerMessageById(id);
                    if (foundBanner != null)
                    {
                        var subscriptionBanner = new DashboardBanner_SubscriptionWillBeOverSoon(foundBanner);
                        _InfoSaver.Save(id, subscriptionBanner.RemainingDays);
                    }
                    break;
                default:
                    _InfoSaver.Save(id, 1);
                    break;
            }
        }

        /// <summary>
        /// Returns the first message with this ID in any agent's set, or null if none has it.
        /// </summary>
        private BannerMessage FindBannerMessageById(BannerId id)
        {
            foreach (var item in AgentBannerSets.Values)
            {
                foreach (var banner in item.Messages)
                {
                    if (banner.Id == id)
                    {
                        return banner;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a banner ID to the customer-portal action matching its Login button label (Upgrade,
        /// Purchase or Renew). IDs without such a button, such as TrialPeriodExpired and
        /// RecommendedToInstallUpdate, give Unknown.
        /// </summary>
        public static LoginToCustomerPortal_Action GetActionForBanner(BannerId bannerId)
        {
            switch (bannerId)
            {
                case BannerId.DiskSpaceOverdraft:
                case BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance:
                    return LoginToCustomerPortal_Action.Upgrade;
                case BannerId.SubscriptionHasBeenExpired:
                case BannerId.StorageExpired:
                case BannerId.LicenseHasBeenExpired:
                    return LoginToCustomerPortal_Action.Purchase;
                case BannerId.SubscriptionWillBeOverSoon:
                case BannerId.StorageWillBeExpiredSoon:
                    return LoginToCustomerPortal_Action.Renew;
                default:
                    return LoginToCustomerPortal_Action.Unknown;
            }
        }

        /// <summary>
        /// One agent's latest report; DateUpdated decides which copy wins when agents report the
        /// same banner ID.
        /// </summary>
        private class AgentBannerSet
        {
            public Guid AgentId;
            public DateTime DateUpdated;
            public IList<BannerMessage> Messages;
        }
    }
}
