/*
 * Builds the download wizard's three page models over one shared DownloadFilesWizardData and picks
 * the page the wizard opens on. Each page is stored in Pages under its own Key, and GetFirstPage
 * looks pages up by WizardPage value.
 */
using TalreRix.GuiTool.Wizards.DownloadFiles.Models;
using TalreRix.GuiTool.Wizards.DownloadFiles.Views;

namespace TalreRix.GuiTool.Wizards.DownloadFiles
{
    class DownloadFilesWizardModel : WizardModelBase
    {
        public readonly DownloadFilesWizardData Data;

        public DownloadFilesWizardModel(DownloadFilesWizardData data)
        {
            Data = data;
        }

        protected override void FillPages()
        {
            // Clearing first avoids a duplicate-key error from Add if the pages are filled again.
            Pages.Clear();
            WizardPageBaseModel model;
            model = new SelectDownloadActorModel(Data, new SelectDownloadActorView(Data));
            Pages.Add(model.Key, model);

            model = new FileSourceModel(Data, new FileSourceView(Data));
            Pages.Add(model.Key, model);
            model = new FileSetDestinationModel(Data, new FileSetDestinationView(Data));
            Pages.Add(model.Key, model);
        }

        protected override IWizardPage GetFirstPage()
        {
            // With several agents the server-choice page comes first; otherwise the wizard opens
            // on FileSource, whose PrevPageKey is then -1.
            if (Data.ShowSelectActor)
            {
                return Pages[(int)WizardPage.DestinationServer];
            }
            return Pages[(int)WizardPage.FileSource];
        }
    }
}
