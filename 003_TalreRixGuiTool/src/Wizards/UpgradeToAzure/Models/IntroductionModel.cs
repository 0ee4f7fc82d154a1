/*
 * First page of the upgrade wizard. On load it refreshes the account status once, reads the
 * current plan from the shared UpgrageToAzureData and decides whether an upgrade is needed. If no
 * upgrade is needed, it sets IsAlreadyUpdated and advances at once, and because NextPageKey reads
 * that flag the wizard jumps straight to the Finish page. Otherwise it shows the intro message and
 * leads to storage selection.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Models
{
    internal class IntroductionModel : WizardPageBaseModel
    {
        private readonly UpgrageToAzureData _Data;
        private readonly SimpleTextPage _Content;
        private bool _AccountInfoWasLoaded;

        public IntroductionModel(UpgrageToAzureData data, SimpleTextPage content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title
        {
            get { return "Introduction"; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override int Key
        {
            // Keys come from the WizardPage enum and have to match the values the other upgrade
            // pages use in their PrevPageKey and NextPageKey.
            get { return WizardPage.Introduction.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return -1; }
        }

        public override int NextPageKey
        {
            get
            {
                // This is read at navigation time, so the value Load sets decides the target: true
                // skips storage selection and confirmation.
                if (_Data.IsAlreadyUpdated)
                    return WizardPage.Finish.GetHashCode();

                return WizardPage.StorageSelection.GetHashCode();
            }
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            if (!_AccountInfoWasLoaded)
            {
                // Runs once per model instance; the flag keeps later loads of this page from
                // refreshing the account status again.
                ThreadGuiWorker.Invoke(ParentForm, () => _Data.Env.UpdateAccountStatus(true, true));
                _AccountInfoWasLoaded = true;
            }

            var oFeatures = _Data.GetFeatures();
            if(oFeatures.Info.CurrentPlan == null)
                throw new NullReferenceException("oFeatures.Info.CurrentPlan");

            if (!SharedLocalBLL.Utils.ToAzureUpgrading.NeedUpgrade(oFeatures.Info.CurrentPlan.PlanId))
            {
                // Set before MovePageNext so that NextPageKey already returns the Finish key when
                // the wizard asks for the next page.
                _Data.IsAlreadyUpdated = true;
                WizardModel.MovePageNext(informer);
                return;
                
            }

            var sMsg = _Data.GetIntroMessage();
            ThreadGuiWorker.Invoke(_Content.ParentForm, () => _Content.UpdateView(sMsg));
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
