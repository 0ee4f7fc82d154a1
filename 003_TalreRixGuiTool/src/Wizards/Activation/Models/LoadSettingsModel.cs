/*
 * Reads the saved account name option through the executor. When one is found, it presets the
 * wizard as a reactivation: Data.Email gets the login and HasAccount becomes true, so the account
 * question opens with "Yes" chosen. LongLoad is true since Load calls the service, and Load then
 * moves on to HasAccountOrNot by itself.
 */
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// Reads the agent's account login (a reactivation): the wizard then starts as having that
    /// account, its e-mail given; then it goes on by itself.
    /// </summary>
    internal class LoadSettingsModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly IServiceManager_10 _Executor;
        private readonly SimpleTextPage _Content;

        public LoadSettingsModel(ActivateWizardData data, IServiceManager_10 executor, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Executor = executor;
            _Content = content;
        }

        public override string Title { get { return "Activation"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.LoadSettings; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return (int)WizardPage.HasAccountOrNot; } }

        public override bool LongLoad { get { return true; } }

        public override void Load(IWizardInformer informer)
        {
            var login = _Executor.GetOption(FavoriteOptionKeyName.AccountName);
            // A service error or an empty value leaves the shared data unchanged, so the wizard
            // keeps its starting values.
            if (string.IsNullOrEmpty(login.Error) && !string.IsNullOrEmpty(login.Value))
            {
                _Data.Email = login.Value;
                _Data.HasAccount = true;
            }
            // Moves on whether or not a login was found.
            WizardModel.MovePageNext(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
