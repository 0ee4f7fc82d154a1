using TalreRix.GuiTool.TabbedDialogs.RevDetails.Models;
using TalreRix.GuiTool.TabbedDialogs.RevDetails.Views;
using TalreRix.GuiTool.UserControls.BackupWizard;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails
{
    /// <summary>
    /// A backed-up revision's details, from the backup history: its summary and the revisions of
    /// its backup file.
    /// </summary>
    internal class RevBackupDetailsModel : TabbedDialogModelBase
    {
        private readonly RevRestoringLogData Data;

        public RevBackupDetailsModel(RevRestoringLogData data)
        {
            Data = data;
        }

        protected override void FillPages()
        {
            Pages.Add(0, new BackupDetailsModel(new BackupDetailsView(), Data));
            Pages.Add(1, new BackupFileInfoModel(new BackupFileInfoControl(), Data));
        }
    }
}
