/*
 * Registers the agent as an automatically started Windows service running under LocalSystem. The
 * constructor replaces the designer's service name and display text, and Install starts the
 * service as soon as base installation has registered it.
 */
using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;

namespace TalreRix.Agent
{
	[RunInstaller(true)]
	public partial class AgentInstaller : Installer
	{
		public AgentInstaller()
		{
			InitializeComponent();

			this.serviceInstaller.ServiceName = "sqlcba";
			this.serviceInstaller.DisplayName = "SQL Cloud Backup Agent";
			this.serviceInstaller.Description = "This service backs up your SQL Server databases.";
			this.serviceInstaller.StartType = ServiceStartMode.Automatic;
		}

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
			// The controller looks the service up by the name set in the constructor, so the start
			// request only works after base.Install has registered it.
			using (var sc = new ServiceController(this.serviceInstaller.ServiceName))
                sc.Start();
        }
	}
}
