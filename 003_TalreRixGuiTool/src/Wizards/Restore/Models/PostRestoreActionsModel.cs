/*
 * Defines the restore wizard page that chooses post-restore actions, mainly e-mail notification.
 * Its keys come from the WizardPage enum converted to int, which places it between
 * AdvancedRestoreOptions and Summary. Load fetches the e-mail settings, shows any error and still
 * refreshes the view on the form's thread. Validate checks the e-mail choices in a fixed order and
 * stops at the first problem, showing a message for it.
 */
using System;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Restore.Views;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
    internal class PostRestoreActionsModel : WizardPageBaseModel
    {
        /// <summary>
        /// The data is protected so the subclass can use it. RestorePostActionsPageModel2 calls
        /// ModifyPostAction and LoadParametersFromTasks through this field.
        /// </summary>
        protected readonly BaseDownloadRestoreWizardData _Data;

        public override string Title
        {
            get { return "Post restore actions"; }
        }
        
        public override string Description
        {
            get { return "Specify what to do when the database is restored"; }
        }
        
        public override int Key
        {
            get { return System.Convert.ToInt32(WizardPage.PostActions); }
        }
        
        public override int PrevPageKey
        {
            get { return System.Convert.ToInt32(WizardPage.AdvancedRestoreOptions); }
        }

        public override int NextPageKey
        {
            get { return System.Convert.ToInt32(WizardPage.Summary); }
        }

        public PostRestoreActionsModel(BaseDownloadRestoreWizardData data, UserControl content) : base(content)
        {
            _Data = data;
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        /// <summary>
        /// A settings error is only reported here. The view is updated with whatever settings are
        /// present.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            string oError = _Data.GetEmailSettings();
            if (!string.IsNullOrEmpty(oError))
            {
                informer.ShowError(oError);
            }

            PostRestoreActionsView oContent = (PostRestoreActionsView)Content;
            ThreadGuiWorker.Invoke(oContent.ParentForm, delegate
                                                            {
                                                                oContent.UpdateView();
                                                            });
        }

        /// <summary>
        /// Validate passes at once when SendEmail is off. For example, with SendEmail on,
        /// SendToConfiguredEmails on, SendEmailToSpecifiedAdresses off and a non-empty
        /// DefaultEmailList, it returns true without looking at SpecifiedEmails.
        /// </summary>
        public override bool Validate(IWizardInformer informer)
        {
            if (_Data.SendEmail)
            {
                // A configured default list is required even when only specified addresses are
                // chosen.
                if (_Data.EmailSettings == null || string.IsNullOrEmpty(_Data.EmailSettings.DefaultEmailList))
                {
                    informer.ShowInformation("Please configure e-mail settings.");
                    return false;
                }

                // At least one source of recipients must be selected.
                if (!_Data.SendToConfiguredEmails && !_Data.SendEmailToSpecifiedAdresses)
                {
                    informer.ShowInformation("Please specify notification recipients.");
                    return false;
                }

                if (_Data.SendEmailToSpecifiedAdresses)
                {
                    if (string.IsNullOrEmpty(_Data.SpecifiedEmails))
                    {
                        informer.ShowInformation("Please specify notification recipients.");
                        return false;
                    }

                    // ValidateMultiEmails returns error text, or an empty result when the
                    // addresses are accepted. That text is shown as information rather than as an
                    // error.
                    string error = EmailValidator.ValidateMultiEmails(_Data.SpecifiedEmails);
                    if (!string.IsNullOrEmpty(error))
                    {
                        informer.ShowInformation(error);
                        return false;
                    }
                }
                
            }

            return true;
        }
    }
}
