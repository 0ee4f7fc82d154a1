/*
 * Moves the advanced agent options between an AdvancedTabData object and the agent's option store,
 * which is reached through SdfSession. Loading reads five options into the shared data object and,
 * only when no read failed, stores a copy of them in the form's PrevData. Saving compares the
 * edited data with that copy and writes all five options only when something differs. Errors are
 * returned as a non-empty message string rather than thrown.
 */
using TalreRix.GuiTool.TabbedDialogs.Options;
using UMS.SharedTypes;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    class AdvancedOptionsModel : BaseOptionsTabModel
    {
        private readonly AdvancedTabData _Data;
        private readonly AdvancedTab _Tab;
        public override string Title
        {
            get { return "Advanced"; }
        }
        public AdvancedOptionsModel(OptionsFormModel model, AdvancedTabData data, AdvancedTab tab)
            : base(model, tab)
        {
            this._Data = data;
            this._Tab = tab;
        }

        public override void OnView()
        {
            _Tab.UpdateView(null);
        }

        protected override string LoadSettingsBody()
        {
            SdfSession sdf = new SdfSession(Model.GetQueryExecutor());
            _Data.ValidateIntegrity = (bool)sdf.GetOption<bool>(SdfOption.ValidateIntegrity);
            _Data.ValidationCpuUsage = (int)sdf.GetOption<int>(SdfOption.ValidationCpuUsage);

            // The stored option is the negation, DoNotSendErrorReports, so it is inverted here and
            // again on save; a stored true shows as AllowSendErrorReports false.
            _Data.AllowSendErrorReports = !(bool)sdf.GetOption<bool>(SdfOption.DoNotSendErrorReports);
            _Data.DisableAD = (bool)sdf.GetOption<bool>(SdfOption.DisableAD);
            _Data.StoreHistoryLengthInMonths = (int)sdf.GetOption<int>(SdfOption.StoreHistoryLengthInMonths);

            // Errors are checked once, after all the reads, so a failure still leaves the earlier
            // values in _Data but leaves PrevData untouched.
            if (sdf.WasErrors)
            {
                return sdf.ErrorMessage;
            }
            // A separate copy keeps later edits to _Data from changing the snapshot;
            // SaveSettingsBody and NeedRestartAgent compare against it.
            Model.PrevData.AdvancedTab = new AdvancedTabData(_Data);
            return string.Empty;
        }

        protected override string SaveSettingsBody(OptionsFormData prevData)
        {
            SdfSession sdf = new SdfSession(Model.GetQueryExecutor());
            // Any single difference rewrites all five options, not only the changed one.
            if (!_Data.IsEquals(prevData.AdvancedTab))
            {
                // Booleans are written as "1" or "0" strings.
                sdf.SetOption(SdfOption.ValidateIntegrity, _Data.ValidateIntegrity ? "1" : "0");
                sdf.SetOption(SdfOption.ValidationCpuUsage, _Data.ValidationCpuUsage.ToString());

                sdf.SetOption(SdfOption.DoNotSendErrorReports, _Data.AllowSendErrorReports ? "0" : "1");
                sdf.SetOption(SdfOption.DisableAD, _Data.DisableAD ? "1" : "0");
                sdf.SetOption(SdfOption.StoreHistoryLengthInMonths, _Data.StoreHistoryLengthInMonths.ToString());
            }

            if (sdf.WasErrors)
            {
                return sdf.ErrorMessage;
            }
            return string.Empty;
        }
    }
}
