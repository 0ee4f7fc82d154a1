using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// The agent's service account is no sysadmin of the SQL Server: grant the role (creating
    /// the account's login where it has none), or register without it.
    /// </summary>
    internal class GrantSaPermissionsModel : CheckboxStepModel
    {
        public GrantSaPermissionsModel(RegisterSqlServerWizardData data, SimpleCheckboxPage content)
            : base(data, content)
        {
        }

        public override string Title { get { return "Permissions"; } }

        public override string Description { get { return "Grant sysadmin permissions to the agent"; } }

        public override int Key { get { return (int)WizardPage.GrantSaPermissions; } }

        protected override bool CanSkip
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            View.UpdateView(string.Format("The account the agent runs under is not a sysadmin of {0}, " +
                "so the agent cannot back up and restore its databases.", ServerName),
                true, "Grant the sysadmin role to the agent's account");
            base.Load(informer);
        }

        protected override void RunStep()
        {
            if (View.CheckboxValue)
                Data.Registrator.GrantSaPermissionAndRegister(Data.Registrator.SqlServerInfo, true);
            else
                Data.Registrator.RegisterSqlServer();
        }
    }
}
