/*
 * Shows the registration wizard's closing page after a successful registration. On load it writes
 * the registered server's display name, read from the registrator in the shared wizard data, into
 * a plain text view. Back and Next lead nowhere, Next is labelled Finish, and Cancel is hidden.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    internal class SuccessModel : WizardPageBaseModel
    {
        private readonly RegisterSqlServerWizardData _Data;
        private readonly SimpleTextPage _Content;

        public SuccessModel(RegisterSqlServerWizardData data, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Success"; } }

        public override string Description { get { return "The SQL Server is registered"; } }

        public override int Key { get { return (int)WizardPage.Success; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return -1; } }

        public override string ButtonNextText { get { return "&Finish"; } }

        public override bool ButtonCancelVisible { get { return false; } }

        public override void Load(IWizardInformer informer)
        {
            // Load expects Registrator.SqlServerInfo to be set already, since DisplayName is read
            // from it directly.
            _Content.UpdateView(string.Format("The SQL Server {0} is registered with the agent. Click Finish to close the wizard.",
                _Data.Registrator.SqlServerInfo.DisplayName));
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            // Always true, so Finish is never blocked.
            return true;
        }
    }
}
