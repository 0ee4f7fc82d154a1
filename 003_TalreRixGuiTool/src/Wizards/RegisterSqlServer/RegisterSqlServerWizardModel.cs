/*
 * Builds the pages of the SQL Server registration wizard. Every page model gets its own new view
 * and the same RegisterSqlServerWizardData, so what one page stores the others read.
 */
using TalreRix.GuiTool.Wizards.RegisterSqlServer.Models;
using TalreRix.GuiTool.Wizards.RegisterSqlServer.Views;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer
{
    internal class RegisterSqlServerWizardModel : WizardModelBase
    {
        private readonly RegisterSqlServerWizardData _Data;

        public RegisterSqlServerWizardModel(RegisterSqlServerWizardData data)
        {
            _Data = data;
        }

        /// <summary>
        /// The server page comes first; the others follow what each registration step found.
        /// </summary>
        protected override void FillPages()
        {
            // Pages.Add takes a key, so clearing first lets FillPages run again without adding the
            // same keys a second time.
            Pages.Clear();

            WizardPageBaseModel page = new SelectSqlServerModel(_Data, new SelectSqlServerView());
            // Each page is stored under its own Key property, so two models may not report the
            // same key.
            Pages.Add(page.Key, page);

            // The three step pages use the same view type, but each gets its own instance.
            page = new InstallSpSetModel(_Data, new SimpleCheckboxPage());
            Pages.Add(page.Key, page);

            page = new RunAgentModel(_Data, new SimpleCheckboxPage());
            Pages.Add(page.Key, page);

            page = new GrantSaPermissionsModel(_Data, new SimpleCheckboxPage());
            Pages.Add(page.Key, page);

            page = new SuccessModel(_Data, new SimpleTextPage());
            Pages.Add(page.Key, page);

            page = new FailModel(_Data, new SimpleTextPage());
            Pages.Add(page.Key, page);
        }
    }
}
