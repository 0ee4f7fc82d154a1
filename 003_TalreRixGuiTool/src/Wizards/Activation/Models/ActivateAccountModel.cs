/*
 * Wizard page that signs in with an existing account's e-mail and password and activates the agent
 * under it. Load prefills the e-mail from Data.Email, or else the master e-mail, and Validate
 * checks both fields. Activate, the ActivationStepModel override, stores the trimmed e-mail in the
 * shared data before calling ActivateAgent.
 */
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Activation.Views;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// Sign in with the account's e-mail and password and activate the agent under it.
    /// </summary>
    internal class ActivateAccountModel : ActivationStepModel
    {
        private readonly LoginView _Content;

        public ActivateAccountModel(ActivateWizardData data, IServiceManager_10 executor, LoginView content)
            : base(data, executor, content)
        {
            _Content = content;
            // The forgot-password link saves the typed e-mail first, so the restore page, which
            // loads Data.Email, opens with it.
            _Content.linkRestorePassword.LinkClicked += (s, e) =>
            {
                Data.Email = _Content.textEmail.Text.Trim();
                WizardModel.MoveToPage((int)WizardPage.RestorePassword);
            };
        }

        public override string Title { get { return "Sign in and activate"; } }

        public override int Key { get { return (int)WizardPage.ActivateAccount; } }

        public override int PrevPageKey { get { return (int)WizardPage.HasAccountOrNot; } }

        public override string ButtonNextText { get { return "&Activate"; } }

        public override void Load(IWizardInformer informer)
        {
            // Fills only an empty box, so text already in it is kept when the page is loaded
            // again.
            if (string.IsNullOrEmpty(_Content.textEmail.Text))
                _Content.textEmail.Text = Data.Email ?? Data.MasterEmail;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            string email = _Content.textEmail.Text.Trim();
            if (email.Length == 0 || !EmailValidator.Validate(email))
            {
                informer.ShowInformation("Please enter a valid e-mail address.");
                return false;
            }
            if (_Content.textPassword.Text.Length == 0)
            {
                informer.ShowInformation("Please enter the password.");
                return false;
            }
            return true;
        }

        protected override ServiceQueryResult Activate()
        {
            Data.Email = _Content.textEmail.Text.Trim();
            // The e-mail is sent trimmed but the password is sent exactly as typed.
            return Executor.ActivateAgent(Data.Email, _Content.textPassword.Text);
        }
    }
}
