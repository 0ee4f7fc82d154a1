/*
 * Drives the restore options dialog: it builds three tab pages that all share one
 * RestoreOptionsData, so edits on any page reach the final check. When the user confirms,
 * ValidateOnExit validates the current page and loads the target database properties. It then
 * tests the backup type, download mode, single-revision flag and Replace against whether the
 * target exists and its state, asking the user to review the Options tab on a mismatch. The
 * server-side CanRestoreWithOptions check runs last.
 */
using System;
using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Models;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages;
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog
{
    internal class RestoreOptionsModel : TabbedDialogModelBase
    {
        readonly RestoreOptionsData _Data;

        public RestoreOptionsModel(RestoreOptionsData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            // Pages are keyed by the hash code of their TabPages value and all receive the same
            // _Data instance.
            this.Pages.Add(TabPages.SelectDb.GetHashCode(), new SelectDbPageModel(_Data, new SelectDbView(_Data)));
            this.Pages.Add(TabPages.BasicOptions.GetHashCode(), new BasicRestoreOptionsPageModel(_Data, new BasicRestoreOptionsView(_Data)));
            this.Pages.Add(TabPages.AdancedOptions.GetHashCode(), new AdvandedRestoreOptionsPageModel(_Data, new AdvandedRestoreOptionsView(_Data)));
        }

        public override bool ValidateOnExit(IWizardInformer informer)
        {
            // Only the current page is validated here; the host validates a page whenever the user
            // leaves its tab.
            var validated = this.CurrentPage.Validate(informer);
            if (!validated)
            {
                return false;
            }

            // Uses the cached properties when the connection settings are unchanged; a non-empty
            // result is an error message.
            var result = this._Data.LoadDbProperties();
            if (!string.IsNullOrEmpty(result))
            {
                informer.ShowError(result);
                return false;
            }

            // Without restoring settings only page validation and the property load apply.
            if (_Data.RestoringSettings != null)
            {
                LiveDbProperties oLiveDbProperties = this._Data.DatabaseProperties;
                bool bDbIsExist = (oLiveDbProperties != null);

                if (bDbIsExist)
                {
                    // With an existing target, a non-archive backup and either a mode other than
                    // FoldersOnly or a single-revision restore, Replace is refused.
                    var show =  (this._Data.RevisionInfo.BackupType != TalreRix.StorageSharedTypes.RevBackupType.Archive) &&
                        ((this._Data.DownloadMode != CloudBLL.BLL.RevRetrievingMode.FoldersOnly) ||
                        (this._Data.RestoringSettings.RestoreSingleRevision)) &&
                        (this._Data.RestoringSettings.Replace);
                        
                    if (show)
                    {
                        var text = "Please review the settings on the Options tab before continue.";
                        informer.ShowExclamation(text);
                        return false;
                    }
                    // The same kind of restore onto an existing database also needs it to be in
                    // the Restoring state; together with the check above, it passes only with
                    // Replace off and the target in Restoring.
                    if (((this._Data.RevisionInfo.BackupType != TalreRix.StorageSharedTypes.RevBackupType.Archive) &&
                        ((this._Data.DownloadMode != CloudBLL.BLL.RevRetrievingMode.FoldersOnly) ||
                        (this._Data.RestoringSettings.RestoreSingleRevision))) && (oLiveDbProperties.State != DatabaseState.Restoring))
                    {
                        var text = "Please review the settings on the Options tab before continue.";
                        informer.ShowExclamation(text);
                        return false;
                    }
                    // Otherwise, for example an archive backup, keeping a normal database that
                    // does not use the simple model is refused.
                    if (!this._Data.RestoringSettings.Replace &&
                        oLiveDbProperties.State == DatabaseState.Normal && !oLiveDbProperties.IsModelSimple)
                    {
                        var text = "Please review the settings on the Options tab before continue.";
                        informer.ShowExclamation(text);
                        return false;
                    }
                }
                else
                {
                    // No target database: a non-archive restore with AllHistory mode or a single
                    // revision is refused.
                    if (this._Data.RevisionInfo.BackupType != TalreRix.StorageSharedTypes.RevBackupType.Archive)
                    {
                        if (this._Data.DownloadMode == CloudBLL.BLL.RevRetrievingMode.AllHistory || this._Data.RestoringSettings.RestoreSingleRevision)
                        {
                            var text = "Please review the settings on the Options tab before continue.";
                            informer.ShowExclamation(text);
                            return false;
                        }
                    }
                }

                // The server check runs only after every local rule above has passed.
                var oLresult = _Data.CanRestoreWithOptions(informer);
                if (!oLresult)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
