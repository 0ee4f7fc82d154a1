using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The dashboard's list of a server's scheduled restore tasks.
    /// </summary>
    public class RestoreScheduleSection : ScheduleListSection
    {
        public RestoreScheduleSection()
            : base("Scheduled Restore Tasks:", "Task", "Your subscription plan does not allow scheduled restore.")
        {
            Name = "RestoreScheduleSection";
        }

        public void UpdateView(SqlServerItem instance, bool showHint, RestoreSummarySectionContent content)
        {
            ChangeInformerVisibility(showHint);
            Clear();
            if (content == null || content.Tasks == null) return;
            for (int i = 0; i < content.Tasks.Length; i++)
                listTasks.Items.Add(new ListViewItem(string.Format("Restore task {0}", i + 1)) { Tag = content.Tasks[i] });
        }
    }
}
