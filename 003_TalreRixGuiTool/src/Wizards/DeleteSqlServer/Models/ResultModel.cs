/*
 * Reports the delete-registration outcome. Success is judged by whether the server has left its
 * agent's SqlServers collection, not by ErrorMessage alone. Any error text is then added below the
 * status line, so a removal and an error can both be reported. Both page keys are -1 and Cancel is
 * hidden, so Finish closes the wizard.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.DeleteSqlServer.Models
{
    internal class ResultModel : WizardPageBaseModel
    {
        private readonly DeleteSqlServerWizardData _Data;
        private readonly SimpleTextPage _Content;

        public ResultModel(DeleteSqlServerWizardData data, SimpleTextPage content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Delete Registration"; } }

        public override string Description { get { return string.Empty; } }

        public override int Key { get { return (int)WizardPage.Result; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return -1; } }

        public override string ButtonNextText { get { return "&Finish"; } }

        public override bool ButtonCancelVisible { get { return false; } }

        /// <summary>
        /// A server the console dropped although something failed on the way says both.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            // The name comes from the Server object, which the data still holds even after the
            // server is dropped from the agent's list.
            string name = _Data.Server.SqlServerInfo.DisplayName;
            // Example: the server is gone from SqlServers and ErrorMessage is "timeout", so the
            // text reads "The registration of X is deleted.", then a blank line, then "timeout".
            // If the server is still listed and there is no error, only the not-deleted line is
            // shown.
            bool dropped = !_Data.Server.Agent.SqlServers.Contains(_Data.Server);
            string text = dropped
                ? string.Format("The registration of {0} is deleted.", name)
                : string.Format("The registration of {0} was not deleted.", name);
            if (!string.IsNullOrEmpty(_Data.ErrorMessage))
                text += "\r\n\r\n" + _Data.ErrorMessage;
            _Content.UpdateView(text);
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
