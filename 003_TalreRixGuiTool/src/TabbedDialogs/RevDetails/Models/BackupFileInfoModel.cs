/*
 * Loads a backup file's storage details and revision list from the agent and passes them to the
 * view. Load queries for Data.Filename and Data.RevisionId, shows an error through the informer if
 * the query reports one or the file does not exist, and otherwise initialises the view. The page
 * has no OK button and its Cancel button reads "OK", so closing is the only way out.
 */
using TalreRix.GuiTool.UserControls.BackupWizard;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Models
{
    /// <summary>
    /// The revisions of the backup file, as the agent reads it.
    /// </summary>
    internal class BackupFileInfoModel : BaseTabbedPageModel
    {
        private readonly BackupFileInfoControl View;
        private readonly RevRestoringLogData Data;

        public BackupFileInfoModel(BackupFileInfoControl view, RevRestoringLogData data)
            : base(view)
        {
            View = view;
            Data = data;
        }

        public override string Title
        {
            get { return "Backup File"; }
        }

        public override bool ButtonOkVisible
        {
            get { return false; }
        }

        public override string ButtonCancelText
        {
            get { return "OK"; }
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            var result = Data.QueryExecutor.GetRevFileInfo(Data.Filename, Data.RevisionId);
            // A non-empty Error means Value is never read, and the view stays uninitialised.
            if (!string.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return;
            }
            RevFileInfo info = result.Value.RevInfo;
            if (!info.FileExists)
            {
                informer.ShowError(string.Format("The file {0} was not found.", Data.Filename));
                return;
            }
            // View.Init updates controls, so it goes through ThreadGuiWorker.Invoke with the view
            // instead of being called directly from Load, which the page marks as a long load.
            ThreadGuiWorker.Invoke(View, () => View.Init(info.StorageInfo, info.Revisions));
        }
    }
}
