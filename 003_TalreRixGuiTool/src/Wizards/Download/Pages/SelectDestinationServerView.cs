using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	/// <summary>
	/// The registered SQL Servers, whose agent the backup is downloaded by.
	/// </summary>
	public partial class SelectDestinationServerView : UserControl
	{
		public SelectDestinationServerView(DownloadWizardData data)
		{
			InitializeComponent();
			var servers = data.Agents.GetSqlServers().ToArray();
			listServers.Items.AddRange(servers.Cast<object>().ToArray());
			listServers.SelectedItem = servers.FirstOrDefault(x => x.Agent == data.SelectedAgent);
		}

		public SqlServerItem Server
		{
			get { return listServers.SelectedItem as SqlServerItem; }
		}
	}
}
