/*
 * Backs the "Database" tab of the restore options dialog. Validate runs its checks in order and
 * stops at the first failure: the view's field validation, then RestoreOptionsData.CanRestore,
 * then LoadDbProperties, whose non-empty result is shown as an error. Only after these pass are
 * database-dependent defaults applied to the restore settings, once for each instance and database
 * pair.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Models
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages;
    using TalreRix.GuiTool.Wizards;
    using TalreRix.SharedLocalBLL.Utils;

    internal class SelectDbPageModel : BaseTabbedPageModel
    {
        private readonly string HostName;

        private readonly RestoreOptionsData _Data;

        /// <summary>
        /// Used as a set of "instance.database" keys, and the values are placeholders.
        /// </summary>
        private Dictionary<string, object> _OptionsWereApplying;

        public override string Title
        {
            get
            {
                return "Database";
            }
        }

        public SelectDbPageModel(RestoreOptionsData data, UserControl content)
            : base(content)
        {
            _Data = data;
            if (_Data.ConnectionSettings != null)
                HostName = TalreRix.GuiTool.Engine.AgentListStore.ExtractHostFromInstanceName(_Data.ConnectionSettings.Instance);
            _OptionsWereApplying = new Dictionary<string, object>();
        }

        public override bool Validate(IWizardInformer informer)
        {
            var oContent = (SelectDbView)Content;

            var bRes = oContent.controlSelectDb.ValidateFields();
            if(!bRes)
                return false;

            var bCanRestore = _Data.CanRestore(informer);
            if(!bCanRestore)
                return false;

            var sError = _Data.LoadDbProperties();
            if (!string.IsNullOrEmpty(sError))
            {
                informer.ShowError(sError);
                return false;
            }

            object oValue;
            var sDbKey = string.Format("{0}.{1}", _Data.ConnectionSettings.Instance, _Data.ConnectionSettings.Database);
            // Defaults apply only the first time a database passes validation, so a Replace choice
            // the user makes later is not overwritten on a return to this page. For example, the
            // key "SRV1.Sales" is added on the first pass and skipped after that.
            if (!_OptionsWereApplying.TryGetValue(sDbKey, out oValue))
            {
                var oSomeOptions = SomeRestoreOptions.LoadFromRestoreSettings(_Data);
                if (!oSomeOptions.CanChangeReplaceDb)
                    _Data.RestoringSettings.Replace = oSomeOptions.ReplaceDb;

                _OptionsWereApplying.Add(sDbKey, new object());
            }

            return true;
        }
    }
}
