/*
 * Drives the deactivation wizard's first page through the shared DeactivateWizardData. Load reads
 * the agent's account name and, on the form's thread, marks the account anonymous when the lookup
 * fails or returns an empty name. Next stays disabled until the confirmation checkbox is ticked,
 * and Validate requires a chosen method and, for account deactivation, a Yes answer. ExecuteAction
 * then requests deactivation and records any error.
 */
using System;
using TalreRix.GuiTool.Wizards.Deactivation.Views;
using TalreRix.GuiTool.Wizards.Deactivation;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Utils;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.Deactivation.Models
{
    internal class PrepareModel : WizardPageBaseModel
    {
        private DeactivateWizardData _Data;
        private PrepareView _Content;

        public override string Title
        {
            get { return "Deactivate agent"; }
        }

        public override string Description
        {
            get { return ""; }
        }

        public override int Key
        {
            get { return WizardPage.Prepare.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return -1; }
        }

        public override int NextPageKey
        {
            get { return WizardPage.Result.GetHashCode(); }
        }

        public override string ButtonNextText
        {
            get { return "&Deactivate"; }
        }

        /// <summary>
        /// Starts false, so Next is disabled until the checkbox handler sets it from the
        /// confirmation checkbox.
        /// </summary>
        private bool _ButtonNextEnabled = false;
        public override bool ButtonNextEnabled
        {
            get { return _ButtonNextEnabled; }
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            // The query result is captured here, and only its handling is passed to the form's
            // thread through ThreadGuiWorker.Invoke.
            var result = _Data.Agent.QueryExecutor.GetOption(FavoriteOptionKeyName.AccountName);
            ThreadGuiWorker.Invoke(_Content.ParentForm, delegate
            {
                if (!String.IsNullOrEmpty(result.Error))
                {
                    MsgBox.ShowError(_Content.ParentForm, result.Error);
                    // A failed lookup is treated as an anonymous account, after the error has been
                    // shown to the user.
                    _Data.IsAnonymAccount = true;
                }
                else
                {
                    _Data.IsAnonymAccount = String.IsNullOrEmpty(result.Value);
                }
                _Content.UpdateView();
                // base.Load runs inside the delegate, after the flag and the view have been
                // updated.
                base.Load(informer);
            });
        }

        public override bool HasAction
        {
            get
            {
                return true;
            }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            var result = _Data.QueryExecutor.DeactivateAgent(_Data.DeactivationMethod);
            // Overwrites any earlier error, so after each attempt ErrorMessage holds only this
            // call's result.
            _Data.ErrorMessage = result.Error;

            if (String.IsNullOrEmpty(_Data.ErrorMessage))
            {
                ThreadGuiWorker.Invoke(_Data.Env.P, delegate
                {

                    // Only account deactivation clears local account data: AccountId in the user
                    // registry key is set to 0, master data is reset to 0 and an empty string, and
                    // the agent store is saved.
                    if (_Data.DeactivationMethod == DeactivationMethod.DeactivateAccount)
                    {
                        using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
                        {
                            RegistryWorker.Instance.SetValue(key, "AccountId", 0);
                        }
                        AgentListStore.SetMasterData(0, String.Empty);
                        _Data.Env.AgentStore.Save();
                    }
                });
            }
            // Returns true whether or not deactivation failed; failure is reported only through
            // ErrorMessage.
            return true;
        }

        public override bool Validate(IWizardInformer informer)
        {
            if (_Data.DeactivationMethod == DeactivationMethod.None)
            {
                informer.ShowInformation("Please select deactivation method.");
                return false;
            }

            if (_Data.DeactivationMethod == DeactivationMethod.DeactivateAccount && !informer.ShowYesNo("All backup history will be deleted. Do you want to continue?"))
                return false;

            return true;
        }

        public PrepareModel(DeactivateWizardData data, PrepareView content)
            : base(content)
        {
            _Data = data;
            _Content = content;

            _Content.checkConfirm.CheckedChanged += _Content_CheckboxChecked;
        }

        void _Content_CheckboxChecked(object sender, EventArgs e)
        {
            _ButtonNextEnabled = _Content.checkConfirm.Checked;
            // If ParentForm does not implement IWizardInformer, the button state changes without a
            // navigation refresh.
            var informer = ParentForm as IWizardInformer;
            if (informer != null)
            {
                informer.UpdateNavigations();
            }
        }
    }
}
