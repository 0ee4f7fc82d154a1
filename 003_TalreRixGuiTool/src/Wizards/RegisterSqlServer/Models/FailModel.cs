/*
 * Shows the registration wizard's failure page. On load it fills a plain text view with a fixed
 * heading followed by the error text kept in the shared wizard data. The buttons end the wizard:
 * Next becomes Close, Cancel is hidden, and validation never blocks.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// Back leads to the server page, to try again with other input.
    /// </summary>
    internal class FailModel : WizardPageBaseModel
    {
        private readonly RegisterSqlServerWizardData _Data;
        private readonly SimpleTextPage _Content;

        public FailModel(RegisterSqlServerWizardData data, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Failed"; } }

        public override string Description { get { return "The SQL Server was not registered"; } }

        public override int Key { get { return (int)WizardPage.Fail; } }

        public override int PrevPageKey { get { return (int)WizardPage.SelectSqlServer; } }

        /// <summary>
        /// The same -1 that the server page uses for having no previous page.
        /// </summary>
        public override int NextPageKey { get { return -1; } }

        public override string ButtonNextText { get { return "&Close"; } }

        public override bool ButtonCancelVisible { get { return false; } }

        public override void Load(IWizardInformer informer)
        {
            // The text is set before base.Load runs, and the two line breaks leave an empty line
            // between the heading and the error text.
            _Content.UpdateView("The SQL Server was not registered.\r\n\r\n" + _Data.GetErrorText());
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            // Always true, so Close is never held back.
            return true;
        }
    }
}
