/*
 * Sends GUI tool error reports to the error reporting service at the configured URL, tagged with
 * the agent id and the application version. Each public overload turns one or more exceptions into
 * a report text and a stack-trace string. It then passes both to SendReport_Body, which hands its
 * needExit flag to GuiErrorReportSender.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalreRix.ErrorReporter;
using TalreRix.ErrorReporter.Aer;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
    static class ExceptionManager
    {
        static void SendReport_Body(bool needExit, string sText, string sStackTrace)
        {
            string AER_Url = ConfigItems.DF_AER_SERVICE_URL;
            Guid AgentID = AppActivationInfo.AgentID;
            var reportSender = new GuiErrorReportSender(AER_Url, AppInfo.FullName, needExit);
            // Every report goes out as an application error of normal priority; only the two texts
            // differ between the overloads.
            var rep = new ErrorMessage(SenderType.Application,
                                       SeverityType.Error,
                                       PriorityType.Normal,
                                       AgentID,
                                       AppInfo.Version,
                                       sText,
                                       sStackTrace);
            reportSender.SendReport(rep);
        }

        /// <summary>
        /// The agent's ErrorManager builds the same text for its logs, so both use its builder.
        /// </summary>
        static string PrepareErrorText(Exception exception, string additionalInfo)
        {
            return ErrorManager.PrepareErrorText(exception, additionalInfo);
        }

        public static void TrySendReport(System.Exception exception, bool needExit, string additionalInfo)
        {
            string sText = PrepareErrorText(exception, additionalInfo);
            // StackTrace is null for an exception that was never thrown, and it is then passed on
            // unchanged.
            string sStackTrace = exception.StackTrace;
            SendReport_Body(needExit, sText, sStackTrace);
        }

        public static void TrySendReport(IList<Exception> exceptions, bool needExit, string additionalInfo)
        {
            // A null or empty list sends no report at all.
            if (exceptions == null || exceptions.Count == 0)
                return;
            var ind = 1;
            var sb1 = new StringBuilder();
            var sb2 = new StringBuilder();
            foreach(var ex in exceptions)
            {
                string sText = ErrorManager.PrepareErrorText(ex, additionalInfo);
                // Each exception adds a numbered block ending in a '---' line to sb1. Its stack
                // trace also goes into sb2 under the same number, so both texts list the
                // exceptions in list order.
                sb1.AppendFormat("{0}. {1}: {2}\r\n{3}\r\n---\r\n", sText, ind, ex.GetType(), ex.Message, ex.StackTrace);
                sb2.AppendFormat("{0}. {1}\r\n", ind, ex.StackTrace);
                ind++;
            }
            SendReport_Body(needExit, sb1.ToString(), sb2.ToString());
        }

        public static void TrySendReport(Exception exception, bool needExit)
        {
            // Without extra information, an empty string is passed on to PrepareErrorText.
            TrySendReport(exception, needExit, string.Empty);
        }
    }
}
