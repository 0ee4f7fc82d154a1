using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled restore tasks, and a hint for when the plan
    /// does not allow them.
    /// </summary>
    public class RestoreScheduleSection : UserControl
    {
        internal PanelEx2 panelSchedule;
        private ListView listTasks;
        private SimpleInformer informer;

        public RestoreScheduleSection()
        {
            panelSchedule = new PanelEx2 { Dock = DockStyle.Fill, Title = "Scheduled Restore Tasks:", CollapsedHeight = 25, Name = "panelSchedule" };
            informer = new SimpleInformer { Dock = DockStyle.Top, Height = 24, Visible = false, Name = "informer",
                InfoText = "Your subscription plan does not allow scheduled restore." };
            listTasks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable, Name = "listTasks" };
            listTasks.Columns.Add("Task", 400);
            var content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10, 30, 10, 10) };
            content.Controls.Add(listTasks);
            content.Controls.Add(informer);
            panelSchedule.Controls.Add(content);
            panelSchedule.CollapseChanged += (s, e) => Height = panelSchedule.Collapsed ? panelSchedule.CollapsedHeight : panelSchedule.OriginalHeight;
            Controls.Add(panelSchedule);
            Name = "RestoreScheduleSection";
            Size = new Size(568, 185);
        }

        public void UpdateView(SqlServerItem instance, bool showHint, RestoreSummarySectionContent content)
        {
            informer.Visible = showHint;
            listTasks.Items.Clear();
            if (content == null || content.Tasks == null) return;
            for (int i = 0; i < content.Tasks.Length; i++)
                listTasks.Items.Add(new ListViewItem(string.Format("Restore task {0}", i + 1)) { Tag = content.Tasks[i] });
        }
    }
}
