/*
 * Page shown after a password restore request, naming the e-mail the instructions went to. Back
 * leads nowhere, and Next returns to the sign-in page.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// Where the instructions went; Next signs in again.
    /// </summary>
    internal class RestorePasswordInstructionModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly SimpleTextPage _Content;

        public RestorePasswordInstructionModel(ActivateWizardData data, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Restore password"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.RestorePasswordInstruction; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return (int)WizardPage.ActivateAccount; } }

        public override void Load(IWizardInformer informer)
        {
            // Data.Email is the trimmed address RestorePasswordModel sent the request for. The
            // sign-in page keeps its own e-mail text when that text is not empty, so it may still
            // show an earlier address.
            _Content.UpdateView(string.Format("The instructions to restore your password were sent to {0}. Follow them, then sign in with the new password.", _Data.Email));
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
