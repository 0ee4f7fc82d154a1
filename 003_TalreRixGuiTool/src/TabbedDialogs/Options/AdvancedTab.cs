/*
 * Binds the Advanced tab's check boxes and spinners to an AdvancedTabData object in both
 * directions. UpdateView copies the stored values into the controls, and on the first call that
 * finds data it also hooks each control's change event to write its value back. Later calls only
 * refresh the controls, so the handlers are attached once and always write into whatever _Data
 * holds when they fire, because the lambdas read the field.
 */
using System.Windows.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    /// <summary>
    /// The Advanced tab. UpdateView(null) shows the data it holds again: the File Backup tab may
    /// have changed DisableAD meanwhile.
    /// </summary>
    internal partial class AdvancedTab : UserControl, IOptionsTabView
    {
        private AdvancedTabData _Data;

        public AdvancedTab()
        {
            InitializeComponent();
        }

        public void UpdateView(OptionsFormData data)
        {
            // True only while no data has been held; a first call with null data returns below and
            // leaves it true for the next call.
            bool init = _Data == null;
            if (data != null)
                _Data = data.AdvancedTab;
            if (_Data == null) return;

            checkValidateIntegrity.Checked = _Data.ValidateIntegrity;
            // Clamped because NumericUpDown.Value rejects values outside Minimum..Maximum: a
            // stored 0 shows as 1 and 150 as 100.
            numericCpuUsage.Value = System.Math.Max(numericCpuUsage.Minimum, System.Math.Min(numericCpuUsage.Maximum, _Data.ValidationCpuUsage));
            checkSendErrorReports.Checked = _Data.AllowSendErrorReports;
            checkDisableAD.Checked = _Data.DisableAD;
            numericHistory.Value = System.Math.Max(numericHistory.Minimum, System.Math.Min(numericHistory.Maximum, _Data.StoreHistoryLengthInMonths));
            // On the first call the handlers are not yet attached, so an out-of-range stored value
            // stays unclamped in _Data. On later calls each assignment above that changes a
            // control writes the clamped value back.
            if (!init) return;

            checkValidateIntegrity.CheckedChanged += (s, e) => _Data.ValidateIntegrity = checkValidateIntegrity.Checked;
            numericCpuUsage.ValueChanged += (s, e) => _Data.ValidationCpuUsage = (int)numericCpuUsage.Value;
            checkSendErrorReports.CheckedChanged += (s, e) => _Data.AllowSendErrorReports = checkSendErrorReports.Checked;
            checkDisableAD.CheckedChanged += (s, e) => _Data.DisableAD = checkDisableAD.Checked;
            numericHistory.ValueChanged += (s, e) => _Data.StoreHistoryLengthInMonths = (int)numericHistory.Value;
        }
    }
}
