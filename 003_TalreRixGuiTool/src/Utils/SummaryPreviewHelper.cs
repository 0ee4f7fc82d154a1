/*
 * Builds the pieces of the summary section. These are a title from the overall status, an icon
 * file name and its image from the assembly's embedded resources, and an HTML block of server,
 * database, agent, backup and event figures. The icon methods chain: GetStatusIconShortFilename
 * gives the short name that GetStatusIcon looks up under the Images resource prefix.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// The summary section's title, text and status icon.
    /// </summary>
    internal static class SummaryPreviewHelper
    {
        public static string GetSummaryTitle(SummaryInfo summary)
        {
            switch (summary.GeneralStatus)
            {
                case SummaryStatus.Error: return "Errors found";
                case SummaryStatus.Warning: return "Warnings found";
                // Any status other than Error and Warning reads as fine.
                default: return "Everything is fine";
            }
        }

        /// <summary>
        /// A server's icons are named server_*.png, a database's database_*.png.
        /// </summary>
        public static string GetStatusIconShortFilename(ExtraSummaryStatus status, bool forServer)
        {
            // The enum name is lower-cased, so a status named Error gives server_error.png for a
            // server and database_error.png for a database.
            return string.Format("{0}_{1}.png", forServer ? "server" : "database", status.ToString().ToLowerInvariant());
        }

        public static string GetStatusIconShortFilename(SummaryStatus status, bool forServer)
        {
            // The cast keeps the numeric value, so the file name depends on ExtraSummaryStatus
            // having a member with the same value. A value with no member formats as its number,
            // and that name then has no resource.
            return GetStatusIconShortFilename((ExtraSummaryStatus)status, forServer);
        }

        /// <summary>
        /// The icon embedded under Images; null where there is none.
        /// </summary>
        public static Image GetStatusIcon(string shortFilename)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TalreRix.GuiTool.Images." + shortFilename);
            // GetManifestResourceStream returns null for a name that is not embedded, so a missing
            // icon gives null here rather than an exception.
            return stream == null ? null : Image.FromStream(stream);
        }

        /// <summary>
        /// The summary as lines of simple HTML: bold labels and line breaks.
        /// </summary>
        public static string GetHtmlSummary(AgentWrapper agent, ServiceQueryResult<SummaryInfo> result, SqlServerInfo server, string databaseName)
        {
            var summary = result.Value;
            var sb = new StringBuilder();
            sb.AppendFormat("<b>SQL Server:</b> {0}<br>", server.DisplayName);
            if (!string.IsNullOrEmpty(databaseName))
                sb.AppendFormat("<b>Database:</b> {0}<br>", databaseName);
            // The agent line shows only the host when Versions is null.
            sb.AppendFormat("<b>Agent:</b> {0} {1}<br>", agent.Host, agent.Versions != null ? agent.Versions.Version : string.Empty);
            sb.AppendFormat("<b>Backups:</b> {0}, failed {1}<br>", summary.Backups.Total, summary.Backups.Failed);
            // The time is converted from UTC to local time before formatting. With no successful
            // backup, the line reads "none".
            sb.AppendFormat("<b>Last successful backup:</b> {0}<br>",
                summary.Backups.LastSuccessUtc.HasValue ? DataFormater.GetFormatDate(summary.Backups.LastSuccessUtc.Value.ToLocalTime()) : "none");
            // The last line ends without a break.
            sb.AppendFormat("<b>Errors:</b> {0}, <b>warnings:</b> {1}", summary.Events.Errors, summary.Events.Warnings);
            return sb.ToString();
        }
    }
}
