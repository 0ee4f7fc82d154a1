/*
 * Lists the registered SQL Servers, preselects the data's current download actor, and writes each
 * later selection back to the data as its download actor.
 */
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    /// <summary>
    /// The registered SQL Servers, whose agent the files are downloaded by.
    /// </summary>
    internal partial class SelectDownloadActorView : UserControl
    {
        public SelectDownloadActorView(DownloadFilesWizardData data)
        {
            InitializeComponent();
            listServers.Items.AddRange(data.Agents.GetSqlServers().Cast<object>().ToArray());
            // Set before the handler below is attached, so this preselection does not write back
            // to the data.
            listServers.SelectedItem = data.DownloadActor;
            // No selection stores null.
            listServers.SelectedIndexChanged += (s, e) => data.DownloadActor = listServers.SelectedItem as SqlServerItem;
        }
    }
}
