/*
 * Picks one header for the selected server by testing conditions in a fixed order: whether a
 * server is selected, then the agent's connection and error text, then its status, and finally the
 * server's out-of-date message types. The first matching case wins, so an agent's error text hides
 * its status and an outdated stored-procedure set hides a version mismatch. Three private
 * factories build the header forms, and each bracketed link in the text has its LinkAction added
 * to Tags in the same order.
 */
using System.Collections.Generic;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// What the dashboard shows above (or instead of) its sections for the selected server: a
    /// message in the centre, an informer with links (each link's LinkAction in Tags, in order),
    /// a status summary, or nothing.
    /// </summary>
    internal class DashboardHeader
    {
        /// <summary>
        /// These defaults form the empty header that CreateFor returns when nothing needs showing.
        /// </summary>
        public DisplayStatusAs HowToDisplay = DisplayStatusAs.None;
        public string Text = string.Empty;
        public string HeaderText = string.Empty;
        public ExtraSummaryStatus Status = ExtraSummaryStatus.Unknown;
        public readonly List<object> Tags = new List<object>();

        public static DashboardHeader CreateFor(SqlServerItem instance)
        {
            if (instance == null)
                return Informer("No SQL Server is selected. Select one in the tree, or [add a SQL Server].", LinkAction.AddInstance);

            var agent = instance.Agent;
            // A missing agent is shown the same way as one that is still connecting.
            if (agent == null || agent.Status == AgentStatus.Connecting)
                return InCenter("Connecting to the agent...");
            // Error text wins over any status: a Stopped agent with error text shows that text,
            // not the Start link.
            if (!string.IsNullOrEmpty(agent.ErrorText))
                return InCenter(agent.ErrorText);

            switch (agent.Status)
            {
                case AgentStatus.Stopped:
                    return Informer("The agent is stopped. [Start the agent]", LinkAction.StartService);
                case AgentStatus.NotInstalled:
                    return InCenter("The agent is not installed on this computer.");
                case AgentStatus.NotActivated:
                    return Informer("The agent is not activated. [Activate]", LinkAction.Activate);
                case AgentStatus.Starting:
                    return InCenter("The agent is starting...");
                case AgentStatus.Stopping:
                    return InCenter("The agent is stopping...");
                case AgentStatus.OnMaintanance:
                    return InCenter("The agent is being updated...");
                case AgentStatus.Failed:
                    return InCenter("The agent is not accessible.");
                case AgentStatus.Deactivated:
                    return Summary("The agent is deactivated.", "Deactivated");
                case AgentStatus.AccountIsBlocked:
                    return Summary("The account of the agent is blocked. [Update the account status]", "Account blocked", LinkAction.UpdateAccountStatus);
            }

            // Need and Suggest for the stored procedures both give the same informer, and this
            // test runs before the version-mismatch test.
            if (instance.HasErrorType(AgentConnectionMsgType.NeedUpdateSpSet) || instance.HasErrorType(AgentConnectionMsgType.SuggestUpdateSpSet))
                return Informer("The stored procedures on this SQL Server are out of date. [Update them]", LinkAction.UpdateSpSet);
            if (instance.HasErrorType(AgentConnectionMsgType.NeedUpdateAgent) || instance.HasErrorType(AgentConnectionMsgType.NeedUpdateConsole))
                return Informer("The agent and this program are of different versions. [Check for updates]", LinkAction.CheckUpdates);

            // No case matched: the header has HowToDisplay None, empty texts and no tags.
            return new DashboardHeader();
        }

        private static DashboardHeader InCenter(string text)
        {
            return new DashboardHeader { HowToDisplay = DisplayStatusAs.InCenter, Text = text };
        }

        private static DashboardHeader Informer(string text, params LinkAction[] links)
        {
            var header = new DashboardHeader { HowToDisplay = DisplayStatusAs.Informer, Text = text };
            foreach (var link in links)
                header.Tags.Add(link);
            return header;
        }

        private static DashboardHeader Summary(string text, string headerText, params LinkAction[] links)
        {
            // Built on Informer so the links land in Tags, then switched to Summary with the Error
            // status.
            var header = Informer(text, links);
            header.HowToDisplay = DisplayStatusAs.Summary;
            header.HeaderText = headerText;
            header.Status = ExtraSummaryStatus.Error;
            return header;
        }
    }
}
