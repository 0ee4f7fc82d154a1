/*
 * Builds the revision restoring dialog from two pages, a summary page and the log page, both given
 * the same data object, and opens it on the log page.
 */
using TalreRix.GuiTool.TabbedDialogs.RevDetails.Models;
using TalreRix.GuiTool.TabbedDialogs.RevDetails.Views;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails
{
    internal class RevRestoringDetailsModel : TabbedDialogModelBase
    {
        private readonly RevRestoringLogData Data;

        public RevRestoringDetailsModel(RevRestoringLogData data)
        {
            Data = data;
        }

        protected override void FillPages()
        {
            var restoringSummaryPage = new BackupDetailsModel(
                new BackupDetailsView(), Data);
            Pages.Add((int)TabPage.Summary, restoringSummaryPage);

            var restoringLogPage = new RevRestoringLogViewModel(
                new RevRestoringLogView(), Data);
            Pages.Add((int)TabPage.RestoringLog, restoringLogPage);
        }

        public override int GetFirstPageIndex()
        {
            return (int)TabPage.RestoringLog;
        }

        /// <summary>
        /// The values are the dictionary keys under which FillPages stores the pages;
        /// GetFirstPageIndex returns RestoringLog, key 1.
        /// </summary>
        private enum TabPage
        {
            Summary = 0,
            RestoringLog = 1,
        }
    }
}
