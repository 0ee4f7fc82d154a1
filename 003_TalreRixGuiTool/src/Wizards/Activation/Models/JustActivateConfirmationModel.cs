/*
 * Confirmation page for activating the agent without an account. Load shows a fixed explanation
 * and Validate always passes. Activate, the ActivationStepModel override, calls ActivateAgent with
 * empty credentials.
 */
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// Activates the agent under an account of its own, which no one signs in to.
    /// </summary>
    internal class JustActivateConfirmationModel : ActivationStepModel
    {
        private readonly SimpleTextPage _Content;

        public JustActivateConfirmationModel(ActivateWizardData data, IServiceManager_10 executor, SimpleTextPage content)
            : base(data, executor, content)
        {
            _Content = content;
        }

        public override string Title { get { return "Just activate"; } }

        public override int Key { get { return (int)WizardPage.JustActivateConfirmation; } }

        public override int PrevPageKey { get { return (int)WizardPage.RegisterOrJustActivate; } }

        public override string ButtonNextText { get { return "&Activate"; } }

        public override void Load(IWizardInformer informer)
        {
            _Content.UpdateView("The agent will be activated without an account at the Customer Portal. You can register one later.");
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

        protected override ServiceQueryResult Activate()
        {
            // Both credentials are empty strings; nothing typed on any page is read.
            return Executor.ActivateAgent(string.Empty, string.Empty);
        }
    }
}
