/*
 * Builds the ordered list of banner messages from the stored configuration at a given UTC time.
 * The plan banner comes first, then the storage banners, then the update banner. Each banner
 * carries an id, a severity, a text and an XML string of its parameters. Build does not read the
 * clock itself, so the same configuration and time always give the same banners.
 */
using System;
using System.Collections.Generic;
using System.Security;
using TalreRix.AgentBLL.DAL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// The dashboard's banners, from what the agent knows: its account's plan and cloud storage
	/// use (an agent never activated has no plan, so none of those) and the newest version the
	/// update check found.
	/// </summary>
	public class BannerMessageBuilder
	{
		/// <summary>
		/// A plan's end is told this many days before.
		/// </summary>
		public const int DaysToTellPlanEnd = 30;

		private readonly ConfigurationItems _Configuration;

		public BannerMessageBuilder(ConfigurationItems configuration)
		{
			_Configuration = configuration;
		}

		public BannerMessage[] Build(DateTime nowUtc)
		{
			var banners = new List<BannerMessage>();
			// An AccountId of zero marks the agent as not activated. In that case only the update
			// banner can appear.
			if (_Configuration.AccountId.GetValue() != 0)
			{
				AddPlanBanner(banners, nowUtc);
				AddDiskSpaceBanners(banners);
			}
			AddUpdateBanner(banners);
			return banners.ToArray();
		}

		private void AddPlanBanner(List<BannerMessage> banners, DateTime nowUtc)
		{
			var end = _Configuration.PlanPeriodEndUtc.GetValue();
			// DateTime.MinValue means no plan end is stored, so no plan banner is shown.
			if (end == DateTime.MinValue)
				return;
			// A trial never gets a countdown. It gets a banner only once its end has passed.
			if (_Configuration.PlanIsTrial.GetValue())
			{
				if (end <= nowUtc)
					banners.Add(Banner(BannerId.TrialPeriodExpired, BannerSeverity.Warning, "The trial period is over. Upgrade to go on backing up.", "<root/>"));
				return;
			}
			if (end > nowUtc)
			{
				// Partial days round up, so any future end counts as at least 1 day. For example,
				// an end 2.1 days ahead gives 3, and an end 0.5 days ahead gives 1.
				int days = (int)Math.Ceiling((end - nowUtc).TotalDays);
				// From 8 to 30 days left the banner is Info, and from 1 to 7 days it becomes
				// Warning. Beyond 30 days there is no banner.
				if (days <= DaysToTellPlanEnd)
					banners.Add(Banner(BannerId.SubscriptionWillBeOverSoon, days <= 7 ? BannerSeverity.Warning : BannerSeverity.Info,
						string.Format("The subscription is over in {0} day(s).", days), string.Format("<root days=\"{0}\"/>", days)));
			}
			else if (_Configuration.PlanGracePeriodEndUtc.GetValue() > nowUtc)
				banners.Add(Banner(BannerId.SubscriptionHasBeenExpired, BannerSeverity.Info, "The subscription is over. Renew it before the grace period ends.", "<root/>"));
			else
				banners.Add(Banner(BannerId.LicenseHasBeenExpired, BannerSeverity.Warning, "The licence has expired.", "<root/>"));
		}

		/// <summary>
		/// From ThresholdNonStrict percent of the quota the use is told, from Threshold warned
		/// of; a full quota takes the uploads.
		/// </summary>
		private void AddDiskSpaceBanners(List<BannerMessage> banners)
		{
			long quota = _Configuration.DiskSpaceQuota.GetValue();
			// A quota of zero or less skips the storage banners, and it also keeps the division
			// below from dividing by zero.
			if (quota <= 0)
				return;
			// Integer division truncates, so 1999 used of 2000 gives 99, not 100. The full-storage
			// banner below therefore needs use to reach the quota exactly.
			int percents = (int)(_Configuration.UsedDiskSpace.GetValue() * 100 / quota);
			int threshold = _Configuration.DiskSpaceThreshold.GetValue();
			int thresholdNonStrict = _Configuration.DiskSpaceThresholdNonStrict.GetValue();
			// With a non-strict threshold of 80 and a threshold of 90, a use of 85% gives Info and
			// 95% gives Warning. Below 80% there is no banner.
			if (percents >= thresholdNonStrict)
				banners.Add(Banner(BannerId.DiskSpaceOverdraft, percents < threshold ? BannerSeverity.Info : BannerSeverity.Warning,
					string.Format("{0}% of the cloud storage is used.", percents),
					string.Format("<root percents=\"{0}\" threshold=\"{1}\" thresholdNonStrict=\"{2}\"/>", percents, threshold, thresholdNonStrict)));
			// At 100% or more this banner is added on top of the overdraft one, so both appear
			// together.
			if (percents >= 100)
				banners.Add(Banner(BannerId.NotEnoughSpaceInCloudForUploadOnAtLeastOneInstance, BannerSeverity.Warning,
					"The cloud storage is full: backups of {0} are not uploaded.", "<root/>"));
		}

		private void AddUpdateBanner(List<BannerMessage> banners)
		{
			Version newVersion;
			// An empty or unparsable stored version gives no banner. So does a version that is not
			// strictly newer than the running one. CheckUpdates stores an empty string when the
			// service sends no version.
			if (!Version.TryParse(_Configuration.NewAgentVersion.GetValue(), out newVersion)
				|| newVersion <= new Version(RepositoryBLL.AppInfo.Version))
				return;
			banners.Add(Banner(BannerId.RecommendedToInstallUpdate, BannerSeverity.Info,
				string.Format("Version {0} is available.", newVersion),
				string.Format("<root url=\"{0}\" canBeDismissed=\"true\"/>", SecurityElement.Escape(_Configuration.NewAgentVersionUrl.GetValue()))));
		}

		private static BannerMessage Banner(BannerId id, BannerSeverity severity, string message, string xmlParameters)
		{
			return new BannerMessage { Id = id, Severity = severity, TemplateMessage = message, XmlParameters = xmlParameters };
		}
	}
}
