/*
 * Page that asks the service, through the executor, to send password restore instructions. It
 * reuses LoginView with only the e-mail shown, prefilled from Data.Email, which the sign-in link
 * sets. Validate checks the e-mail's form. ExecuteAction, enabled by HasAction, then saves the
 * trimmed e-mail and calls RestorePassword. It returns false with the service's error shown, or
 * true so the wizard can go on to the instruction page.
 */
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Activation.Views;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// The agent asks the service to send the account's password instructions to the e-mail; a
    /// refusal is shown and the page stays.
    /// </summary>
    internal class RestorePasswordModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly IServiceManager_10 _Executor;
        private readonly LoginView _Content;

        public RestorePasswordModel(ActivateWizardData data, IServiceManager_10 executor, LoginView content)
            : base(content)
        {
            _Data = data;
            _Executor = executor;
            _Content = content;
            _Content.ShowEmailOnly();
        }

        public override string Title { get { return "Restore password"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.RestorePassword; } }

        public override int PrevPageKey { get { return (int)WizardPage.ActivateAccount; } }

        public override int NextPageKey { get { return (int)WizardPage.RestorePasswordInstruction; } }

        public override string ButtonNextText { get { return "&Send"; } }

        public override void Load(IWizardInformer informer)
        {
            // Overwrites the box on every Load, unlike the sign-in page, so it always matches the
            // latest Data.Email.
            _Content.textEmail.Text = _Data.Email;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            if (EmailValidator.Validate(_Content.textEmail.Text.Trim()))
                return true;
            informer.ShowInformation("Please enter a valid e-mail address.");
            return false;
        }

        public override bool HasAction { get { return true; } }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // Saved before the call so the instruction page names this address. It stays saved
            // even when the request fails.
            _Data.Email = _Content.textEmail.Text.Trim();
            var result = _Executor.RestorePassword(_Data.Email);
            // The request counts as sent exactly when Error is null or empty.
            if (string.IsNullOrEmpty(result.Error))
                return true;
            informer.ShowError(result.Error);
            return false;
        }
    }
}
