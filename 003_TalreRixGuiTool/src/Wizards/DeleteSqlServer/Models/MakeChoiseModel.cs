/*
 * On the choice page, HowToDelete moves between DeleteSqlServerWizardData and the view's radio
 * buttons. Load copies the stored choice into the view, and the action copies it back before
 * running _Data.Delete through WizardModel.ExecuteAndMove, which then goes to the result page.
 */
using TalreRix.GuiTool.Wizards.DeleteSqlServer.Views;

namespace TalreRix.GuiTool.Wizards.DeleteSqlServer.Models
{
    /// <summary>
    /// Where to delete the registration from; Delete runs it off the GUI thread and the result
    /// follows.
    /// </summary>
    internal class MakeChoiseModel : WizardPageBaseModel
    {
        private readonly DeleteSqlServerWizardData _Data;
        private readonly MakeChoiseView _Content;

        public MakeChoiseModel(DeleteSqlServerWizardData data, MakeChoiseView content)
            : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title { get { return "Delete Registration"; } }

        public override string Description
        {
            // _Data.Server and its SqlServerInfo must be set before the wizard reads this text.
            get { return "Delete the registration of " + _Data.Server.SqlServerInfo.DisplayName; }
        }

        public override int Key { get { return (int)WizardPage.MakeChoise; } }

        public override int PrevPageKey { get { return -1; } }

        public override int NextPageKey { get { return (int)WizardPage.Result; } }

        public override string ButtonNextText { get { return "&Delete"; } }

        public override void Load(IWizardInformer informer)
        {
            _Content.HowToDelete = _Data.HowToDelete;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            // The view's getter always yields one of the two choices, so there is nothing here to
            // reject.
            return true;
        }

        public override bool HasAction { get { return true; } }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // The choice is copied back before Delete runs, so Delete sees what the user selected
            // and not the value Load put in.
            _Data.HowToDelete = _Content.HowToDelete;
            WizardModel.ExecuteAndMove(informer, this, _Data.Delete, () => NextPageKey);
            // The move to the result page goes through the callback passed to ExecuteAndMove, and
            // this method returns false.
            return false;
        }
    }
}
