/*
 * Final page of the deactivation wizard. An empty ErrorMessage in DeactivateWizardData shows the
 * success line. Otherwise a fixed failure line is shown, followed by a blank line and the message
 * itself. Both page keys are -1 and Cancel is hidden, so Finish is the only way out, and Validate
 * never blocks it.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Deactivation.Models
{
    /// <summary>
    /// The agent deactivated, or the service's refusal.
    /// </summary>
    internal class ResultModel : WizardPageBaseModel
    {
        private readonly DeactivateWizardData _Data;
        private readonly SimpleTextPage _Content;

        public ResultModel(DeactivateWizardData data, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Deactivate agent"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return WizardPage.Result.GetHashCode(); } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return -1; } }

        public override string ButtonNextText { get { return "&Finish"; } }

        public override bool ButtonCancelVisible { get { return false; } }

        public override void Load(IWizardInformer informer)
        {
            _Content.UpdateView(string.IsNullOrEmpty(_Data.ErrorMessage)
                ? "The agent is deactivated."
                : "The agent was not deactivated.\r\n\r\n" + _Data.ErrorMessage);
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
