/*
 * Serializable e-mail notification settings holding a summary report and an error report, each
 * with its own flags and recipients. Both recipient lists follow one rule: the EmailSettings
 * default list when that report's UseDefaultEmails flag is set and EmailSettings exists, followed
 * by the report's specified list. SmtpClient.SplitEmails splits each list. IsEqualsTo compares
 * every field, delegating EmailSettings to its own IsEqualsTo.
 */
using System;
using System.Collections.Generic;
using TalreRix.AgentBLL.Services.Notifications.Email;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The agent's e-mail notifications: the weekly summary (on the schedule of
	/// SummaryReportsScheduleXml, a ScheduleTime) and the error notifications.
	/// </summary>
	[Serializable]
	public class TransNotificationSettings
	{
		public enum StatusValue
		{
			Inactive = 0,
			Active = 1
		}

		/// <summary>
		/// Stored as a plain int; StatusValue names its values, 0 for Inactive and 1 for Active.
		/// </summary>
		public int Status;

		public TransEmailSettings EmailSettings;

		public bool SendSummaryReports;

		public bool SummaryReportsUseDefaultEmails;

		public string SummaryReportsSpecifiedEmailList;

		public string SummaryReportsScheduleXml;

		public bool SendErrorReports;

		public bool ErrorReportsIncludeWarnings;

		public bool ErrorReportsUseDefaultEmails;

		public string ErrorReportsSpecifiedEmailList;

		public List<string> GetSummaryReportRecipientList()
		{
			return GetRecipients(SummaryReportsUseDefaultEmails, SummaryReportsSpecifiedEmailList);
		}

		public List<string> GetErrorReportRecipientList()
		{
			return GetRecipients(ErrorReportsUseDefaultEmails, ErrorReportsSpecifiedEmailList);
		}

		/// <summary>
		/// The given addresses, after the default ones where asked.
		/// </summary>
		private List<string> GetRecipients(bool useDefault, string specified)
		{
			// When EmailSettings is null, the defaults are skipped even if they were asked for.
			var list = useDefault && EmailSettings != null ? SmtpClient.SplitEmails(EmailSettings.DefaultEmailList) : new List<string>();
			// Specified addresses follow the defaults, and the concatenation here does not remove
			// duplicates.
			list.AddRange(SmtpClient.SplitEmails(specified));
			return list;
		}

		public bool IsEqualsTo(TransNotificationSettings other)
		{
			// The email-list strings are compared with ==, so "a;b" and "b;a" differ, as do null
			// and empty. Two null EmailSettings count as equal, and a null other gives false.
			return other != null && Status == other.Status &&
				(EmailSettings == null ? other.EmailSettings == null : EmailSettings.IsEqualsTo(other.EmailSettings)) &&
				SendSummaryReports == other.SendSummaryReports &&
				SummaryReportsUseDefaultEmails == other.SummaryReportsUseDefaultEmails &&
				SummaryReportsSpecifiedEmailList == other.SummaryReportsSpecifiedEmailList &&
				SummaryReportsScheduleXml == other.SummaryReportsScheduleXml &&
				SendErrorReports == other.SendErrorReports &&
				ErrorReportsIncludeWarnings == other.ErrorReportsIncludeWarnings &&
				ErrorReportsUseDefaultEmails == other.ErrorReportsUseDefaultEmails &&
				ErrorReportsSpecifiedEmailList == other.ErrorReportsSpecifiedEmailList;
		}
	}
}
