using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// A page whose Next runs a step of the registration: the step runs off the GUI thread
    /// behind the progress splash, and the page that the registrator's state leads to follows.
    /// </summary>
    internal abstract class RegistrationStepModel : WizardPageBaseModel
    {
        protected readonly RegisterSqlServerWizardData Data;

        protected RegistrationStepModel(RegisterSqlServerWizardData data, UserControl content)
            : base(content)
        {
            Data = data;
        }

        public override int PrevPageKey
        {
            get { return (int)WizardPage.SelectSqlServer; }
        }

        /// <summary>
        /// The step decides the next page; this is only where Next would lead without it.
        /// </summary>
        public override int NextPageKey
        {
            get { return (int)WizardPage.Success; }
        }

        public override bool HasAction
        {
            get { return true; }
        }

        /// <summary>
        /// The step moves on when it is done.
        /// </summary>
        public override bool ExecuteAction(IWizardInformer informer)
        {
            WizardModel.ExecuteAndMove(informer, this, RunStep, () => (int)Data.GetNextPage());
            return false;
        }

        /// <summary>
        /// Runs on a worker thread.
        /// </summary>
        protected abstract void RunStep();

        protected string ServerName
        {
            get { return Data.Registrator.SqlServerInfo == null ? Data.Info.Name : Data.Registrator.SqlServerInfo.Name; }
        }
    }
}
