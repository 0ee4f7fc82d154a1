/*
 * Backs the "Advanced" tab of the restore options dialog and shares the RestoreOptionsData passed
 * in with the other pages. Validation hands off to RestoringSettings.ValidateAdvancedOptions. Any
 * non-empty message it returns is shown to the user as information, and Validate then returns
 * false.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Models
{
    using System.Windows.Forms;

    using TalreRix.GuiTool.Wizards;
    using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages;

    internal class AdvandedRestoreOptionsPageModel : BaseTabbedPageModel
    {
        private readonly RestoreOptionsData _Data;

        public AdvandedRestoreOptionsPageModel(RestoreOptionsData data, UserControl content)
            : base(content)
        {
            _Data = data;
        }

        public override string Title
        {
            get
            {
                return "Advanced";
            }
        }

        public override bool Validate(IWizardInformer informer)
        {
            var sError = _Data.RestoringSettings.ValidateAdvancedOptions();
            if (!string.IsNullOrEmpty(sError))
            {
                informer.ShowInformation(sError);
                return false;
            }
            return true;
        }
    }
}
