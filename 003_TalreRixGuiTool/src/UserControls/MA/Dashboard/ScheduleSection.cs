using TalreRix.GuiTool.Engine;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled backups, one line per schedule group.
    /// </summary>
    public class ScheduleSection : ScheduleListSection
    {
        public ScheduleSection()
            : base("Scheduled Backups:", "Databases", "Your subscription plan does not allow managing scheduled backups.")
        {
            Name = "ScheduleSection";
        }

        public void SetSchedulesFor(SqlServerItem instance)
        {
            Clear();
            if (instance.ScheduledBackupTasks == null) return;
            foreach (var group in instance.ScheduledBackupTasks)
                listTasks.Items.Add(new ListViewItem(group.Databases != null ? string.Join(", ", group.Databases) : string.Empty) { Tag = group });
        }
    }
}
