/*
 * Drives the first page of the registration wizard. Validate rejects a missing instance name, and
 * a missing login when SQL Server authentication is chosen. ExecuteAction copies the view's
 * connection info into the shared wizard data and hands over to the base step model. RunStep asks
 * the registrator to connect, validate and register with that info and the data's agent permission
 * flag.
 */
using TalreRix.GuiTool.Wizards.RegisterSqlServer.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// The server and the login to register it with; Next connects and registers, or finds
    /// what must happen first.
    /// </summary>
    internal class SelectSqlServerModel : RegistrationStepModel
    {
        private readonly SelectSqlServerView _Content;

        public SelectSqlServerModel(RegisterSqlServerWizardData data, SelectSqlServerView content)
            : base(data, content)
        {
            _Content = content;
        }

        public override string Title { get { return "SQL Server"; } }

        public override string Description { get { return "Specify the SQL Server and how to log in to it"; } }

        public override int Key { get { return (int)WizardPage.SelectSqlServer; } }

        /// <summary>
        /// -1 marks this as the first page, with no page for Back.
        /// </summary>
        public override int PrevPageKey { get { return -1; } }

        public override bool Validate(IWizardInformer informer)
        {
            // The instance name is needed for every kind of login; null and empty are both
            // refused.
            if (string.IsNullOrEmpty(_Content.ServerName))
            {
                informer.ShowWarning("Please specify the SQL Server instance.");
                return false;
            }
            // With Windows authentication an empty login passes, and the password is never checked
            // here.
            if (!_Content.WinAuth && string.IsNullOrEmpty(_Content.Login))
            {
                informer.ShowWarning("Login cannot be empty.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new try starts from what the page shows now.
        /// </summary>
        protected override void RunStep()
        {
            // Reads Data.Info, so it sees whatever ExecuteAction stored last.
            Data.Registrator.ConnectAndValidateAndRegister(Data.Info, true, Data.CheckAgentPermissions);
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // Must come before the base call. Otherwise a repeated Next would keep the info taken
            // on the previous try.
            Data.Info = _Content.GetInfo();
            return base.ExecuteAction(informer);
        }
    }
}
