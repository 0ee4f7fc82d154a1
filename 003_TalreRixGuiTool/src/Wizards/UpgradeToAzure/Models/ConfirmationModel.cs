/*
 * Confirmation step of the upgrade-to-Azure wizard, placed between storage selection and finish.
 * The Next button stays disabled until the user ticks the checkbox. Each tick or untick is copied
 * into _Data.IsConfirmed and makes the wizard re-read ButtonNextEnabled. ExecuteAction requests
 * the upgrade for the selected storage. It records any error in _Data and refreshes the account
 * status on the GUI thread after a success.
 */
using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.GuiTool.Wizards.UpgradeToAzure;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Models
{
    internal class ConfirmationModel : WizardPageBaseModel
    {
        private readonly SimpleCheckboxPage _Content;
        private readonly UpgrageToAzureData _Data;

        public ConfirmationModel(UpgrageToAzureData data, SimpleCheckboxPage content)
            : base(content)
        {
            this._Data = data;
            this._Content = content;
            this._Content.CheckboxChecked += new EventHandler(content_CheckboxChecked);
        }

        /// <summary>
        /// ParentForm is cast to IWizardInformer, so the hosting form must implement it.
        /// UpdateNavigations makes the wizard re-read ButtonNextEnabled after IsConfirmed changes.
        /// </summary>
        private void content_CheckboxChecked(object sender, EventArgs e)
        {
            this._Data.IsConfirmed = this._Content.CheckboxValue;
            IWizardInformer informer = (IWizardInformer)ParentForm;
            informer.UpdateNavigations();
        }

        public override string Title
        {
            get { return "Confirmation"; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override int Key
        {
            get { return WizardPage.Confirmation.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return WizardPage.StorageSelection.GetHashCode(); }
        }

        public override int NextPageKey
        {
            get { return WizardPage.Finish.GetHashCode(); }
        }

        /// <summary>
        /// Follows the checkbox through IsConfirmed, so Next is enabled only while the box is
        /// ticked.
        /// </summary>
        public override bool ButtonNextEnabled
        {
            get { return this._Data.IsConfirmed; }
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

        public override void Load(IWizardInformer informer)
        {
            // The message text is rebuilt from _Data each time the page loads.
            string message = _Data.GetConfirmationMessage();
            _Content.UpdateView(message, false, "Yes, please upgrade my account");

            base.Load(informer);
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            IServiceManager_10 qex = this._Data.GetQueryExecutor();
            // Upgrades using the storage Id chosen on the StorageSelection page.
            ServiceQueryResult result = qex.UpgradeToAzurePlan(this._Data.SelectedStorageId);
            // An error is stored in _Data.ErrorMessage rather than shown here. The method returns
            // true either way, so the wizard moves on in both cases.
            this._Data.ErrorMessage = result.Error;
            if (!string.IsNullOrEmpty(this._Data.ErrorMessage))
            {
                return true;
            }

            // The account status is refreshed only after a successful upgrade, and on the thread
            // that owns the page's form.
            ThreadGuiWorker.Invoke(this._Content.ParentForm, delegate
                                                       {
                                                           this._Data.Env.UpdateAccountStatus(true, true);
                });

            return true;
        }
    }
}
