using System;
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled backups, one line per schedule group, with
    /// its next run; its context menu edits, enables or disables, deletes and runs a group.
    /// </summary>
    public class ScheduleSection : ScheduleListSection
    {
        public enum ScheduleAction { Edit, Enable, Disable, Delete, Run }

        /// <summary>
        /// The action of the last ActionRequested.
        /// </summary>
        public ScheduleAction RequestedAction { get; private set; }

        public event EventHandler<Args<ScheduleGroup>> ActionRequested;

        public ScheduleSection()
            : base("Scheduled Backups:", "Databases", "Your subscription plan does not allow managing scheduled backups.")
        {
            Name = "ScheduleSection";
            listTasks.Columns.Add("Next run", 140);
            var menu = new ContextMenuStrip();
            foreach (ScheduleAction action in Enum.GetValues(typeof(ScheduleAction)))
                menu.Items.Add(action == ScheduleAction.Edit ? "Edit..." : action == ScheduleAction.Run ? "Run now..." : action.ToString()).Tag = action;
            menu.Opening += (s, e) =>
            {
                var group = GetCurrentGroup();
                e.Cancel = group == null;
                if (group == null) return;
                menu.Items[(int)ScheduleAction.Enable].Visible = !group.Enabled;
                menu.Items[(int)ScheduleAction.Disable].Visible = group.Enabled;
            };
            menu.ItemClicked += (s, e) => RequestAction((ScheduleAction)e.ClickedItem.Tag);
            listTasks.ContextMenuStrip = menu;
            listTasks.DoubleClick += (s, e) => RequestAction(ScheduleAction.Edit);
        }

        public ScheduleGroup GetCurrentGroup()
        {
            return listTasks.SelectedItems.Count == 0 ? null : listTasks.SelectedItems[0].Tag as ScheduleGroup;
        }

        public void RequestAction(ScheduleAction action)
        {
            var group = GetCurrentGroup();
            if (group == null || ActionRequested == null) return;
            RequestedAction = action;
            ActionRequested(this, new Args<ScheduleGroup>(group));
        }

        public void SetSchedulesFor(SqlServerItem instance)
        {
            Clear();
            if (instance.ScheduledBackupTasks == null) return;
            foreach (var group in instance.ScheduledBackupTasks)
            {
                var next = group.GetNextRunUtc();
                var item = new ListViewItem(string.Join(", ", group.Databases.Select(x => x.DatabaseName))) { Tag = group };
                item.SubItems.Add(!group.Enabled ? "(disabled)" : next == DateTime.MinValue ? string.Empty : next.ToLocalTime().ToString("g"));
                listTasks.Items.Add(item);
            }
        }
    }
}
