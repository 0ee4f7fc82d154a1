using System.Threading;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// The agent of the SQL Server's computer is stopped: start it, then register.
    /// </summary>
    internal class RunAgentModel : CheckboxStepModel
    {
        public RunAgentModel(RegisterSqlServerWizardData data, SimpleCheckboxPage content)
            : base(data, content)
        {
        }

        public override string Title { get { return "Agent"; } }

        public override string Description { get { return "Start the agent"; } }

        public override int Key { get { return (int)WizardPage.RunAgent; } }

        public override void Load(IWizardInformer informer)
        {
            View.UpdateView(string.Format("The agent on the computer of {0} is stopped. It must run to register the SQL Server.", ServerName),
                true, "Start the agent");
            base.Load(informer);
        }

        /// <summary>
        /// A started agent opens its channel a moment after its service is up, so the
        /// registration is tried again while the agent does not answer yet.
        /// </summary>
        protected override void RunStep()
        {
            var registrator = Data.Registrator;
            registrator.StartAgentAndRegister(true, Data.CheckAgentPermissions);
            for (int i = 0; i < 20 && !registrator.WasRegistered && registrator.ConnectionResult != null
                && (registrator.ConnectionResult.MsgType & AgentConnectionMsgType.AgentNotAccessible) != 0; i++)
            {
                Thread.Sleep(500);
                registrator.ConnectAndValidateAndRegister(registrator.SqlServerInfo, true, Data.CheckAgentPermissions);
            }
        }
    }
}
