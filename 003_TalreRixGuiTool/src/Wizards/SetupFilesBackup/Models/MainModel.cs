/*
 * Single-page settings dialog for file backup. It collects the checked files and folders, a
 * storage region, a rescan interval and a passphrase, then sends them to the service. Load fills
 * the shared SetupFilesBackupWizardData from the agent and redraws the view on the GUI thread.
 * Validate writes the checked-item template and the parsed rescan period into _Data.TaskDetails.
 * ExecuteAction then sends that task through the agent's query executor, or cancels file uploading
 * when nothing is checked. ExecuteAction reads the values Validate stored, so Validate must run
 * first.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.SetupFilesBackup.Views;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Ums;

namespace TalreRix.GuiTool.Wizards.SetupFilesBackup.Models
{
    internal class MainModel : WizardPageBaseModel
    {
        private readonly MainView _Content;
        private readonly SetupFilesBackupWizardData _Data;

        public override string Title
        {
            get { return "File Backup Settings"; }
        }

        public override string Description
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The only page FillPages registers is stored under this key 0. Neither neighbour key of
        /// -1 matches a registered page.
        /// </summary>
        public override int Key
        {
            get { return 0; }
        }

        public override int PrevPageKey
        {
            get { return -1; }
        }

        public override int NextPageKey
        {
            get { return -1; }
        }

        public override string ButtonNextText
        {
            get { return "&OK"; }
        }

        public MainModel(SetupFilesBackupWizardData data, MainView content)
            : base(content)
        {
            this._Data = data;
            this._Content = content;
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        /// <summary>
        /// Any load error is shown, but the view is still refreshed, using whatever defaults or
        /// loaded values _Data holds.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            string error = this._Data.LoadData();
            if (!string.IsNullOrEmpty(error))
            {
                informer.ShowError(error);
            }

            ThreadGuiWorker.Invoke(this._Content.ParentForm, this._Content.UpdateView);
        }

        /// <summary>
        /// Only positive whole numbers are accepted. For example, "5" sets RescanPeriod to 5 and
        /// returns true, while "0", "-2" or "abc" return false and leave the period unchanged.
        /// </summary>
        public bool SetInterval(string interval)
        {
            int value;
            if (!string.IsNullOrEmpty(interval) && Int32.TryParse(interval, out value) && value > 0)
            {
                this._Data.TaskDetails.RescanPeriod = value;
                return true;
            }

            return false;
        }

        public override bool Validate(IWizardInformer informer)
        {
            // The template is rebuilt from the tree's checked items every time, so the checks
            // below see the current selection.
            this._Data.TaskDetails.Template = this._Content.fsTree.GetListCheckedItems();
            if (!string.IsNullOrEmpty(this._Data.TaskDetails.Template))
            {
                // A storage region with a positive Id is required only when something is checked.
                if (this._Data.Storage == null || this._Data.Storage.Id <= 0)
                {
                    informer.ShowInformation("Please specify a storage region.");
                    return false;
                }
            }

            // TryParse writes straight into TaskDetails.RescanPeriod, so a string that passes this
            // check also becomes the saved period.
            if (string.IsNullOrEmpty(this._Data.RescanPeriodString) || !int.TryParse(this._Data.RescanPeriodString, out this._Data.TaskDetails.RescanPeriod))
            {
                informer.ShowInformation("Please specify a valid rescan interval.");
                return false;
            }

            // An empty selection is rejected for a new task. For a task that already exists, it is
            // allowed after the user agrees to disable the job.
            if (string.IsNullOrEmpty(this._Data.TaskDetails.Template))
            {
                if (!this._Data.TaskWasCreatedEarly)
                {
                    informer.ShowInformation("Please choose at least one file or folder to backup.");
                    return false;
                }

                var result = informer.ShowYesNo("Since you unchecked all files and folders, the File Backup Job will be disabled. Do you want to continue?");
                if (!result)
                {
                    return false;
                }
            }
            else
            {
                // The passphrase is checked against its confirmation only when there is something
                // to back up.
                string error = SecurityHelper.ValidatePassphrase(this._Data.TaskDetails.Passphrase, this._Data.PassphraseConfirm);
                if (!string.IsNullOrEmpty(error))
                {
                    informer.ShowInformation(error);
                    return false;
                }
            }

            return true;
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // With no active agent able to run queries, nothing is sent and the page still reports
            // success.
            Engine.ServiceQueryExecutor qex = this._Data.GetQueryExecutor();
            if (qex == null)
            {
                return true;
            }

            var fsTask = this._Data.TaskDetails;
            // An empty template ends in a call to CancelFilesUploading instead of saving the task.
            // The result depends only on whether that call returned an error.
            if (fsTask == null || string.IsNullOrEmpty(fsTask.Template))
            {
                var err = qex.CancelFilesUploading();
                if (!string.IsNullOrEmpty(err.Error))
                {
                    informer.ShowError(err.Error);
                }

                return string.IsNullOrEmpty(err.Error);
            }

            // Repeats setup after a successful deletion of old backups. A Value of 0 means the
            // task was accepted. Any other Value is read as a UmsFailReason.
            while (true)
            {
                var result = qex.SetupFilesBackupTask(fsTask);
                if (!string.IsNullOrEmpty(result.Error))
                {
                    informer.ShowError(result.Error);
                    return false;
                }

                if (result.Value == 0)
                {
                    break;
                }

                // Example: the first call fails with WrongEncryptionPassword, the user confirms
                // both prompts, and the deletion succeeds. The loop then retries, and a second
                // call returning 0 leads to true.
                var fail = (CloudBLL.BLL.UmsFailReason)result.Value;
                if (fail == CloudBLL.BLL.UmsFailReason.WrongEncryptionPassword)
                {
                    if (informer.ShowYesNo("Previously uploaded files were encrypted with a different passphrase. If you continue, all previously backed up files will be deleted from the SQL Cloud Backup web storage and uploaded again. Do you want to continue?"))
                    {
                        if (informer.ShowYesNo("All previously uploaded files will be deleted from the SQL Cloud Backup web storage. Do you want to continue?"))
                        {
                            informer.ShowProgress();
                            var deleteResult = qex.DeleteAllFileBackups();
                            if (string.IsNullOrEmpty(deleteResult.Error))
                            {
                                // Goes back to the top of the loop, which calls
                                // SetupFilesBackupTask again with the same task.
                                continue;
                            }

                            informer.ShowError(deleteResult.Error);
                        }
                    }
                }
                else
                {
                    informer.ShowError(UmsResultManager.GetShortErrorMessage(fail));
                }

                // Reached when the user declines either prompt, when the deletion fails, or for
                // any other fail reason.
                return false;
            }

            return true;
        }
    }
}
