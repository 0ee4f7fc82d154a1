/*
 * Builds the delete-registration wizard from a choice page and a result page that share one
 * DeleteSqlServerWizardData and are keyed by their own Key.
 */
using TalreRix.GuiTool.Wizards.DeleteSqlServer.Models;
using TalreRix.GuiTool.Wizards.DeleteSqlServer.Views;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.DeleteSqlServer
{
    internal class DeleteSqlServerWizardModel : WizardModelBase
    {
        private readonly DeleteSqlServerWizardData _Data;

        public DeleteSqlServerWizardModel(DeleteSqlServerWizardData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            // Clearing first means a repeated FillPages starts from an empty set instead of adding
            // the same keys again.
            Pages.Clear();

            WizardPageBaseModel page = new MakeChoiseModel(_Data, new MakeChoiseView());
            Pages.Add(page.Key, page);

            page = new ResultModel(_Data, new SimpleTextPage());
            Pages.Add(page.Key, page);
        }
    }
}
