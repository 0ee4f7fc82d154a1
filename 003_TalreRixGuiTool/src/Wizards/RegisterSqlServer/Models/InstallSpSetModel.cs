using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// The SQL Server of another computer lacks the stored procedures through which this program
    /// reaches its agent, or has an older set: install or update it, then register.
    /// </summary>
    internal class InstallSpSetModel : CheckboxStepModel
    {
        public InstallSpSetModel(RegisterSqlServerWizardData data, SimpleCheckboxPage content)
            : base(data, content)
        {
        }

        public override string Title { get { return "Stored procedures"; } }

        public override string Description { get { return "Install the stored procedures on the SQL Server"; } }

        public override int Key { get { return (int)WizardPage.InstallSpSet; } }

        /// <summary>
        /// Only a suggested update may be left out.
        /// </summary>
        protected override bool CanSkip
        {
            get { return (Data.Registrator.ConnectionResult.MsgType & AgentConnectionMsgType.SuggestUpdateSpSet) != 0; }
        }

        public override void Load(IWizardInformer informer)
        {
            if (CanSkip)
                View.UpdateView(string.Format("A newer version of the stored procedures is available for {0}. " +
                    "Other consoles that manage this SQL Server may need an update after it.", ServerName),
                    false, "Update the stored procedures on the SQL Server");
            else
                View.UpdateView(string.Format("This program reaches the agent of {0} through stored procedures on the SQL Server, " +
                    "which are not installed there or are too old. They can be removed later when you delete the registration.", ServerName),
                    true, "Install the stored procedures on the SQL Server");
            base.Load(informer);
        }

        protected override void RunStep()
        {
            if (View.CheckboxValue)
                Data.Registrator.InstallOrUpdateSpSetAndRegister(CanSkip);
            else
                Data.Registrator.RegisterSqlServer();
        }
    }
}
