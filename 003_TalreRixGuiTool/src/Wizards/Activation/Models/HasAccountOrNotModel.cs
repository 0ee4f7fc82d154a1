/*
 * First question page of the activation wizard: whether the user has an account. The answer lives
 * in the shared data's HasAccount flag. Load shows it as the radio buttons and Validate reads it
 * back. NextPageKey branches on it to the sign-in page or to the register-or-just-activate page.
 */
using TalreRix.GuiTool.Wizards.Activation.Views;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    internal class HasAccountOrNotModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly ChoiceView _Content;

        public HasAccountOrNotModel(ActivateWizardData data, ChoiceView content)
            : base(content)
        {
            _Data = data;
            _Content = content;
            _Content.labelQuestion.Text = "Do you have an account?";
            _Content.radioFirst.Text = "Yes, I have an account";
            _Content.radioSecond.Text = "No, I don't have an account";
        }

        public override string Title { get { return "Activation"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.HasAccountOrNot; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey
        {
            get { return (int)(_Data.HasAccount ? WizardPage.ActivateAccount : WizardPage.RegisterOrJustActivate); }
        }

        public override void Load(IWizardInformer informer)
        {
            _Content.radioFirst.Checked = _Data.HasAccount;
            _Content.radioSecond.Checked = !_Data.HasAccount;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            // The choice is saved here, so NextPageKey reflects the user's answer only after
            // Validate has run.
            _Data.HasAccount = _Content.radioFirst.Checked;
            return true;
        }
    }
}
