/*
 * One class serves both final pages, chosen by the success flag given to the constructor; its key,
 * title, text and Back target all follow that flag. The fail page appends Data.ErrorMessage and
 * lets Back return to the account question, while the success page has no Back. Both have no next
 * page, show Finish and hide Cancel.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// The Success page, or the Fail page with the service's message (Back tries again).
    /// </summary>
    internal class ResultModel : WizardPageBaseModel
    {
        private readonly ActivateWizardData _Data;
        private readonly bool _Success;
        private readonly SimpleTextPage _Content;

        public ResultModel(ActivateWizardData data, bool success, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Success = success;
            _Content = content;
        }

        public override string Title { get { return _Success ? "Activation succeeded" : "Activation failed"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)(_Success ? WizardPage.Success : WizardPage.FailPage); } }

        public override int PrevPageKey { get { return _Success ? -1 : (int)WizardPage.HasAccountOrNot; } }

        public override int NextPageKey { get { return -1; } }

        public override string ButtonNextText { get { return "&Finish"; } }

        public override bool ButtonCancelVisible { get { return false; } }

        public override void Load(IWizardInformer informer)
        {
            // Only the fail text reads ErrorMessage: a message M appears after a blank line below
            // "The agent was not activated."
            _Content.UpdateView(_Success ? "The agent is activated." : "The agent was not activated.\r\n\r\n" + _Data.ErrorMessage);
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
