/*
 * Builds the verify-after-download wizard from a start page, a progress page and a finish page,
 * all sharing one VerifyAfterDownloadData, and asks before cancelling while verification runs.
 */
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    internal class VerifyAfterDownloadModel : WizardModelBase
    {
        private readonly VerifyAfterDownloadData _Data;

        public VerifyAfterDownloadModel(VerifyAfterDownloadData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            Pages.Clear();
            WizardPageBaseModel pagesModel = new StartPageModel(_Data, new StartPage(_Data));
            Pages.Add(pagesModel.Key, pagesModel);
            pagesModel = new ProgressPageModel(_Data, new ProgressPage(_Data));
            Pages.Add(pagesModel.Key, pagesModel);
            pagesModel = new FinishPageModel(_Data, new FinishPage(_Data));
            Pages.Add(pagesModel.Key, pagesModel);
        }

        protected override IWizardPage GetFirstPage()
        {
            // Adds nothing to the base choice of the first page.
            return base.GetFirstPage();
        }

        public override bool CanCancel(IWizardInformer informer)
        {
            // While the progress page is current, cancelling needs a Yes in the prompt; on every
            // other page the base rules apply unchanged.
            if (CurrentPage is ProgressPageModel)
            {
                return informer.ShowYesNo("Do you want to cancel the backup verification?");
            }
            return base.CanCancel(informer);
        }
    }
}
