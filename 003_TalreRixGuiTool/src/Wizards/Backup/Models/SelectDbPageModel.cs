using System.Linq;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Backup.Models
{
    /// <summary>
    /// The database to back up, of a SQL Server registered with an agent.
    /// </summary>
    internal class SelectDbPageModel : WizardPageBaseModel
    {
        private readonly BackupWizardData _Data;
        private readonly SelectDbPageView _View;

        public SelectDbPageModel(BackupWizardData data, SelectDbPageView view)
            : base(view)
        {
            _Data = data;
            _View = view;
        }

        public override string Title { get { return "Select database"; } }
        public override string Description { get { return "Choose the database you want to back up."; } }
        public override int Key { get { return WizardPage.SelectDb.GetHashCode(); } }
        public override int PrevPageKey { get { return -1; } }
        public override int NextPageKey { get { return WizardPage.BackupOptions.GetHashCode(); } }

        /// <summary>
        /// The registered servers, the wizard's own selected with its registration's login (the
        /// agent runs the backup with it). The list is not fixed: under Mono a fixed list selects
        /// its first server before the login is applied, leaving Windows authentication; a name
        /// typed that is not registered is refused by Validate.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            // Filled once, so that after Back the page keeps its login and database: filled again,
            // under Mono the list selects its server without applying the registration's login.
            if (string.IsNullOrEmpty(_View.controlSourceDb.InstanceName))
            {
                var names = _Data.Agents.GetSqlServers().Select(x => x.SqlServerInfo.Name).ToList();
                string selected = _Data.SqlServerActor == null ? null : _Data.SqlServerActor.SqlServerInfo.Name;
                _View.controlSourceDb.FillInstances(names, _Data.Agents, true, false, selected);
                _View.controlSourceDb.DatabaseName = _Data.InitialDatabaseName;
            }
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            string message = _View.controlSourceDb.ValidateFieldsMsg();
            if (string.IsNullOrEmpty(message) && (_Data.SqlServerActor == null || _Data.SelectedAgent == null || !_Data.SelectedAgent.CanExecuteQueries()))
                message = "The SQL Server is not registered with a running agent.";
            if (!string.IsNullOrEmpty(message))
            {
                informer.ShowInformation(message);
                return false;
            }
            return true;
        }
    }
}
