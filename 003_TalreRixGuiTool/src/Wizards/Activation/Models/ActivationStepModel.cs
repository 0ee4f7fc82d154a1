using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// A page whose Next has the agent ask the service: the wizard goes on to Success, or to Fail
    /// with the service's message.
    /// </summary>
    internal abstract class ActivationStepModel : WizardPageBaseModel
    {
        protected readonly ActivateWizardData Data;
        protected readonly IServiceManager_10 Executor;

        protected ActivationStepModel(ActivateWizardData data, IServiceManager_10 executor, UserControl content)
            : base(content)
        {
            Data = data;
            Executor = executor;
        }

        public override string Description { get { return string.Empty; } }

        public override int NextPageKey
        {
            get { return (int)(Data.ErrorMessage == null ? WizardPage.Success : WizardPage.FailPage); }
        }

        public override bool HasAction { get { return true; } }

        /// <summary>
        /// The agent's answer.
        /// </summary>
        protected abstract ServiceQueryResult Activate();

        public override bool ExecuteAction(IWizardInformer informer)
        {
            var result = Activate();
            Data.ErrorMessage = string.IsNullOrEmpty(result.Error) ? null : result.Error;
            return true;
        }
    }
}
