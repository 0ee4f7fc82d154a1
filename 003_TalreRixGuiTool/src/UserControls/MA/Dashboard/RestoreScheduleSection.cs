/*
 * Fills the shared schedule list with one row per restore task and turns menu clicks and
 * double-clicks into ActionRequested events carrying the selected task. The section does no work
 * on tasks itself: RequestAction stores the action in RequestedAction and then raises the event,
 * so a handler reads RequestedAction to learn what was asked. UpdateView clears and refills the
 * rows on each call.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled restore tasks, with their next and last run;
    /// its context menu adds a task, edits, deletes or runs the selected one.
    /// </summary>
    public class RestoreScheduleSection : ScheduleListSection
    {
        public enum RestoreTaskAction { Add, Edit, Delete, Run }

        /// <summary>
        /// The action of the last ActionRequested; its task is null for Add.
        /// </summary>
        public RestoreTaskAction RequestedAction { get; private set; }

        public event EventHandler<Args<ScheduledRestoreTaskWithDetails>> ActionRequested;

        public RestoreScheduleSection()
            : base("Scheduled Restore Tasks:", "Task", "Your subscription plan does not allow scheduled restore.")
        {
            Name = "RestoreScheduleSection";
            listTasks.Columns.Add("Next run", 120);
            listTasks.Columns.Add("Last run", 300);
            var menu = new ContextMenuStrip();
            // Items are added in enum order, so an item's index equals its action's value and Add
            // is index 0; each Tag carries the action back to ItemClicked.
            foreach (RestoreTaskAction action in Enum.GetValues(typeof(RestoreTaskAction)))
                menu.Items.Add(action == RestoreTaskAction.Add ? "Add..." : action == RestoreTaskAction.Edit ? "Edit..." : action == RestoreTaskAction.Run ? "Run now" : action.ToString()).Tag = action;
            menu.Opening += (s, e) =>
            {
                // Starts at 1 so Add stays enabled; Edit, Delete and Run need a selected task.
                for (int i = 1; i < menu.Items.Count; i++)
                    menu.Items[i].Enabled = GetCurrentTask() != null;
            };
            menu.ItemClicked += (s, e) =>
            {
                // The menu closes before the action's window opens (Mono leaves it drawn otherwise).
                menu.Hide();
                RequestAction((RestoreTaskAction)e.ClickedItem.Tag);
            };
            listTasks.ContextMenuStrip = menu;
            listTasks.DoubleClick += (s, e) => RequestAction(RestoreTaskAction.Edit);
        }

        public ScheduledRestoreTaskWithDetails GetCurrentTask()
        {
            return listTasks.SelectedItems.Count == 0 ? null : listTasks.SelectedItems[0].Tag as ScheduledRestoreTaskWithDetails;
        }

        public void RequestAction(RestoreTaskAction action)
        {
            var task = GetCurrentTask();
            // Add goes ahead without a selection, other actions need one, and nothing happens when
            // no handler is attached.
            if ((task == null && action != RestoreTaskAction.Add) || ActionRequested == null) return;
            RequestedAction = action;
            ActionRequested(this, new Args<ScheduledRestoreTaskWithDetails>(action == RestoreTaskAction.Add ? null : task));
        }

        public void UpdateView(SqlServerItem instance, bool showHint, RestoreSummarySectionContent content)
        {
            ChangeInformerVisibility(showHint);
            Clear();
            if (content == null || content.Tasks == null) return;
            foreach (var task in content.Tasks)
            {
                var item = new ListViewItem(task.Task.GetSourceText()) { Tag = task };
                // A year below 2 marks an unset time such as DateTime.MinValue; a disabled task
                // shows "(disabled)" whatever its next run, the others the local short date and
                // time.
                item.SubItems.Add(!task.Task.Enabled ? "(disabled)" : task.NextRunUtc.Year < 2 ? string.Empty : task.NextRunUtc.ToLocalTime().ToString("g"));
                // Reads as the local time, ": " and the message, and stays blank when the last run
                // time is unset.
                item.SubItems.Add(task.LastRunUtc.Year < 2 ? string.Empty : task.LastRunUtc.ToLocalTime().ToString("g") + ": " + task.LastRunMessage);
                listTasks.Items.Add(item);
            }
        }
    }
}
