using TalreRix.GuiTool.Wizards.Activation.Models;
using TalreRix.GuiTool.Wizards.Activation.Views;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.Activation
{
    /// <summary>
    /// The agent's account login read; has an account or not; with one, sign in and activate (or
    /// have the password restored); without, register one or just activate; the agent asks the
    /// service, and the wizard ends on Success or on Fail with the service's message.
    /// </summary>
    internal class ActivateWizardModel : WizardModelBase
    {
        private readonly ActivateWizardData _Data;
        private readonly IServiceManager_10 _Executor;

        public ActivateWizardModel(ActivateWizardData data, IServiceManager_10 executor)
        {
            _Data = data;
            _Executor = executor;
        }

        protected override void FillPages()
        {
            Pages.Clear();

            WizardPageBaseModel page = new LoadSettingsModel(_Data, _Executor, new SimpleTextPage());
            Pages.Add(page.Key, page);

            page = new HasAccountOrNotModel(_Data, new ChoiceView());
            Pages.Add(page.Key, page);

            page = new ActivateAccountModel(_Data, _Executor, new LoginView());
            Pages.Add(page.Key, page);

            page = new RestorePasswordModel(_Data, _Executor, new LoginView());
            Pages.Add(page.Key, page);

            page = new RestorePasswordInstructionModel(_Data, new SimpleTextPage());
            Pages.Add(page.Key, page);

            page = new RegisterOrJustActivateModel(_Data, new ChoiceView());
            Pages.Add(page.Key, page);

            page = new RegisterAccountModel(_Data, _Executor, new RegisterAccountView());
            Pages.Add(page.Key, page);

            page = new JustActivateConfirmationModel(_Data, _Executor, new SimpleTextPage());
            Pages.Add(page.Key, page);

            page = new ResultModel(_Data, true, new SimpleTextPage());
            Pages.Add(page.Key, page);

            page = new ResultModel(_Data, false, new SimpleTextPage());
            Pages.Add(page.Key, page);
        }
    }
}
