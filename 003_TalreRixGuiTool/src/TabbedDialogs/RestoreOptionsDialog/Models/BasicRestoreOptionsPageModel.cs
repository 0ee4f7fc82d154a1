/*
 * Backs the "Options" tab of the restore options dialog. On Load it passes the shared
 * RestoreOptionsData to its BasicRestoreOptionsView so the view can refresh from it, and it
 * overrides no validation of its own.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Models
{
    using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages;
    using TalreRix.GuiTool.Wizards;
    using System.Windows.Forms;

    using TalreRix.SharedLocalBLL.Utils;

    internal class BasicRestoreOptionsPageModel : BaseTabbedPageModel
    {
        private readonly RestoreOptionsData _Data;

        public BasicRestoreOptionsPageModel(RestoreOptionsData data, UserControl content)
            : base(content)
        {
            _Data = data;
        }

        public override string Title
        {
            get
            {
                return "Options";
            }
        }

        public override bool LongLoad
        {
            get
            {
                return false;
            }
        }

        public override void Load(IWizardInformer informer)
        {
            // This cast throws if the page was built with a control other than
            // BasicRestoreOptionsView.
            var oContent = (BasicRestoreOptionsView)Content;

            UpdateView(oContent);
        }

        private void UpdateView(BasicRestoreOptionsView content)
        {
            content.UpdateView(_Data);
        }
    }
}
