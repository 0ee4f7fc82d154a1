/*
 * Adapts the post-restore actions page so it edits an already queued task. Load first reads the
 * e-mail settings and then the task's stored parameters, stopping at the first ErrorMessage. If
 * both succeed, it refreshes the view on the form's thread. ExecuteAction runs on OK and writes
 * the edited actions back to the task unless the task has already succeeded. The Back button is
 * hidden, and Next is labelled OK.
 */
using TalreRix.GuiTool.Wizards.Restore.Models;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.Restore.Views;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.Downloading;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Forms
{
    internal class RestorePostActionsPageModel2 : PostRestoreActionsModel
    {
        private QueuedTaskInfo _DownloadItem;

        #region Constructors
        public RestorePostActionsPageModel2(RestoreWizardData data, UserControl control, QueuedTaskInfo downloadInfo)
            : base(data, control)
        {
            _DownloadItem = downloadInfo;
        }
        #endregion
        #region Overloads
        public override bool ButtonBackVisible
        {
            get { return false; }
        }

        public override string ButtonNextText
        {
            get
            {
                return "OK";
            }
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // Settings are written for a task that has not completed: a waiting one runs them when it
            // completes, a failed one when Try Again runs it. For a completed task OK closes without
            // saving.
            if (_DownloadItem.Status == UniversalTaskStatus.Success)
            {
                return true;
            }

            // ModifyPostAction reports failure through a non-empty string. That message is shown
            // and false is returned, so the action counts as failed.
            string oError = _Data.ModifyPostAction(_DownloadItem);
            if (!string.IsNullOrEmpty(oError))
            {
                informer.ShowError(oError);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// The base Load shows an e-mail settings error and carries on. This override checks
        /// _Data.ErrorMessage instead and returns early, so the view is not refreshed when an error
        /// occurs.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            _Data.GetEmailSettings();

            if (!string.IsNullOrEmpty(_Data.ErrorMessage))
            {
                informer.ShowError(this._Data.ErrorMessage);
                return;
            }

            // The task's saved parameters are loaded after the e-mail settings. This is the second
            // step that can set ErrorMessage.
            _Data.LoadParametersFromTasks(_DownloadItem.TaskId);

            if (!string.IsNullOrEmpty(_Data.ErrorMessage))
            {
                informer.ShowError(this._Data.ErrorMessage);
                return;
            }

            PostRestoreActionsView oContent = (PostRestoreActionsView)Content;
            // Invoke on the parent form runs UpdateView on the form's own thread. The view is only
            // touched after both loads have passed their error checks.
            ThreadGuiWorker.Invoke(oContent.ParentForm, delegate
                                                            {
                                                                oContent.UpdateView();
                                                            });
            
        }

        #endregion
    }
}
