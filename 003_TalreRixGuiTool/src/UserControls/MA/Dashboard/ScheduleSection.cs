using System;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UserControls.General;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled backups, one line per schedule group, and an
    /// informer for when the plan does not allow managing them.
    /// </summary>
    public class ScheduleSection : UserControl
    {
        internal PanelEx2 panelSchedule;
        private ListView listSchedules;
        private SimpleInformer informer;

        public ScheduleSection()
        {
            panelSchedule = new PanelEx2 { Dock = DockStyle.Fill, Title = "Scheduled Backups:", CollapsedHeight = 25, Name = "panelSchedule" };
            informer = new SimpleInformer { Dock = DockStyle.Top, Height = 24, Visible = false, Name = "informer",
                InfoText = "Your subscription plan does not allow managing scheduled backups." };
            listSchedules = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable, Name = "listSchedules" };
            listSchedules.Columns.Add("Databases", 400);
            var content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10, 30, 10, 10) };
            content.Controls.Add(listSchedules);
            content.Controls.Add(informer);
            panelSchedule.Controls.Add(content);
            panelSchedule.CollapseChanged += (s, e) => Height = panelSchedule.Collapsed ? panelSchedule.CollapsedHeight : panelSchedule.OriginalHeight;
            Controls.Add(panelSchedule);
            Name = "ScheduleSection";
            Size = new Size(568, 185);
        }

        public void SetSchedulesFor(SqlServerItem instance)
        {
            listSchedules.Items.Clear();
            if (instance.ScheduledBackupTasks == null) return;
            foreach (var group in instance.ScheduledBackupTasks)
                listSchedules.Items.Add(new ListViewItem(group.Databases != null ? string.Join(", ", group.Databases) : string.Empty) { Tag = group });
        }

        public void ChangeInformerVisibility(bool visible)
        {
            informer.Visible = visible;
        }

        public void Clear()
        {
            listSchedules.Items.Clear();
        }
    }
}
