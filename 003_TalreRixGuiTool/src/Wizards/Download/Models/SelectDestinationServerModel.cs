using TalreRix.GuiTool.Wizards.Download.Pages;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// The SQL Server whose agent downloads the backup (to its computer), asked first by the main
	/// menu's Download where more than one agent has SQL Servers.
	/// </summary>
	internal class SelectDestinationServerModel : WizardPageBaseModel
	{
		private readonly DownloadWizardData _Data;

		public SelectDestinationServerModel(DownloadWizardData data, SelectDestinationServerView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Choose server"; } }

		public override string Description { get { return "Choose the server where you want to download the backup"; } }

		public override int Key { get { return (int)WizardPage.SelectDestinationServer; } }

		public override int PrevPageKey { get { return -1; } }

		public override int NextPageKey { get { return (int)WizardPage.SelectSourceType; } }

		/// <summary>
		/// Only a server whose agent is active can be chosen: that agent downloads.
		/// </summary>
		public override bool Validate(IWizardInformer informer)
		{
			var server = ((SelectDestinationServerView)Content).Server;
			if (server == null || server.Agent == null || server.Agent.Status != AgentStatus.Active)
			{
				informer.ShowInformation("Please select an active SQL Server");
				return false;
			}
			_Data.SelectServer(server);
			return true;
		}
	}
}
