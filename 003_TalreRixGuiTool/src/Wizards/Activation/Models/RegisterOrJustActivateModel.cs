/*
 * Page asked when the user has no account: register one or activate without one. The answer lives
 * in the shared data's RegisterAccount flag. Load sets the radio buttons from it and Validate
 * saves the first button's state. NextPageKey then leads to the registration form or the
 * just-activate confirmation.
 */
using TalreRix.GuiTool.Wizards.Activation.Views;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    internal class RegisterOrJustActivateModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly ChoiceView _Content;

        public RegisterOrJustActivateModel(ActivateWizardData data, ChoiceView content)
            : base(content)
        {
            _Data = data;
            _Content = content;
            _Content.labelQuestion.Text = "Register an account at the Customer Portal, or activate the agent without one?";
            _Content.radioFirst.Text = "Register an account";
            _Content.radioSecond.Text = "Just activate the agent";
        }

        public override string Title { get { return "Register or just activate"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.RegisterOrJustActivate; } }

        /// <summary>
        /// Back returns to the account question, whose "No" answer leads here.
        /// </summary>
        public override int PrevPageKey { get { return (int)WizardPage.HasAccountOrNot; } }

        public override int NextPageKey
        {
            get { return (int)(_Data.RegisterAccount ? WizardPage.RegisterAccount : WizardPage.JustActivateConfirmation); }
        }

        public override void Load(IWizardInformer informer)
        {
            _Content.radioFirst.Checked = _Data.RegisterAccount;
            _Content.radioSecond.Checked = !_Data.RegisterAccount;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            // NextPageKey reflects the new choice only after this runs.
            _Data.RegisterAccount = _Content.radioFirst.Checked;
            return true;
        }
    }
}
