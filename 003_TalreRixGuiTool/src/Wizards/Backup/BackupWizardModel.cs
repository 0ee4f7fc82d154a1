/*
 * Builds the Backup Database wizard from four page models, each paired with its view, and all
 * sharing one BackupWizardData, so the choices made on earlier pages reach the backup that the
 * summary's Finish runs.
 */
using TalreRix.GuiTool.Wizards.Backup.Models;
using TalreRix.GuiTool.Wizards.Backup.PageView;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Backup
{
    /// <summary>
    /// Backup Database: the database, the backup options, the upload locations and the summary,
    /// whose Finish runs the backup.
    /// </summary>
    internal class BackupWizardModel : WizardModelBase
    {
        private readonly BackupWizardData _Data;

        public BackupWizardModel(BackupWizardData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            // Each page is stored under its own Key; the wizard moves between pages by their
            // PrevPageKey and NextPageKey, and SelectDb starts it with no previous page (-1).
            WizardPageBaseModel page = new SelectDbPageModel(_Data, new SelectDbPageView(_Data));
            Pages.Add(page.Key, page);

            page = new BackupOptionsPageModel(_Data, new BackupOptionsPageView(_Data));
            Pages.Add(page.Key, page);

            page = new UploadOptionsPageModel(_Data, new UploadPageView(_Data));
            Pages.Add(page.Key, page);

            page = new SummaryPageModel(_Data, new SummaryPageView(_Data));
            Pages.Add(page.Key, page);
        }
    }
}
