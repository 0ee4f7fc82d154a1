/*
 * Gives both schedule sections one frame: a PanelEx2 title bar over a padded content panel holding
 * a hidden-by-default informer and a details ListView with one first column; subclasses add
 * columns and rows. When the title bar collapses, the whole section resizes itself to follow.
 */
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls.General;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// A dashboard section that lists a server's scheduled tasks, with an informer above the list
    /// for when the plan does not allow them.
    /// </summary>
    public abstract class ScheduleListSection : UserControl
    {
        internal PanelEx2 panelSchedule;
        protected ListView listTasks;
        private SimpleInformer informer;

        protected ScheduleListSection(string title, string column, string informerText)
        {
            panelSchedule = new PanelEx2 { Dock = DockStyle.Fill, Title = title, CollapsedHeight = 25, Name = "panelSchedule" };
            informer = new SimpleInformer { Dock = DockStyle.Top, Height = 24, Visible = false, Name = "informer", InfoText = informerText };
            listTasks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable, Name = "listTasks" };
            listTasks.Columns.Add(column, 400);
            // Top padding of 30 keeps the list below the 25-pixel title strip that PanelEx2
            // paints.
            var content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10, 30, 10, 10) };
            content.Controls.Add(listTasks);
            // Added after listTasks so docking gives the Top informer its strip first and the Fill
            // list takes what is left.
            content.Controls.Add(informer);
            panelSchedule.Controls.Add(content);
            // PanelEx2 only reports the change; the section sets its own height, and the
            // Fill-docked panel follows it.
            panelSchedule.CollapseChanged += (s, e) => Height = panelSchedule.Collapsed ? panelSchedule.CollapsedHeight : panelSchedule.OriginalHeight;
            Controls.Add(panelSchedule);
            Size = new Size(568, 185);
        }

        public void ChangeInformerVisibility(bool visible)
        {
            informer.Visible = visible;
        }

        public void Clear()
        {
            listTasks.Items.Clear();
        }
    }
}
