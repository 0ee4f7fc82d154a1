/*
 * Builds the upgrade wizard's page set and gives each page model the one shared
 * UpgrageToAzureData, so state set on one page is seen by the others. Each page is stored under
 * its own Key, which is the value the pages' PrevPageKey and NextPageKey refer to.
 */
using TalreRix.GuiTool.Wizards.UpgradeToAzure.Models;
using TalreRix.GuiTool.Wizards.UpgradeToAzure.Views;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure
{
    internal class UpgradeToAzureModel:WizardModelBase
    {
        private readonly UpgrageToAzureData _Data;

        public UpgradeToAzureModel(UpgrageToAzureData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
           Pages.Clear();
           WizardPageBaseModel pgModel = new IntroductionModel(_Data, new SimpleTextPage());
           Pages.Add(pgModel.Key, pgModel);

           pgModel = new SelectStorageModel(_Data, new SelectStorageView(_Data));
           Pages.Add(pgModel.Key, pgModel);

           pgModel = new ConfirmationModel(_Data, new SimpleCheckboxPage());
           Pages.Add(pgModel.Key, pgModel);

           pgModel = new ResultModel(_Data, new SimpleTextPage());
            Pages.Add(pgModel.Key, pgModel);
        }
    }
}
