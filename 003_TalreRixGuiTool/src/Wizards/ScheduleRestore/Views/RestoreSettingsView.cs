/*
 * Restore options for a scheduled restore. UpdateView copies the shared RestoringSettings into the
 * controls, and Apply writes them back.
 */
using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// How each revision is restored: over the database or not, and the recovery state it is left in.
    /// </summary>
    internal class RestoreSettingsView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal CheckBox checkReplace;
        internal ComboBox comboRecovery;
        internal TextBox textStandbyFile;

        public RestoreSettingsView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
            // The items are the enum values themselves. This lets UpdateView select one by value
            // and Apply cast the selection back.
            comboRecovery.Items.AddRange(new object[] { RestoreRecoveryType.WithRecovery, RestoreRecoveryType.WithNoRecovery, RestoreRecoveryType.WithStandby });
        }

        private void InitializeComponent()
        {
            checkReplace = new CheckBox { AutoSize = true, Location = new Point(0, 0), Name = "checkReplace", Text = "Overwrite the existing database (WITH REPLACE)" };
            comboRecovery = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 50), Name = "comboRecovery", Size = new Size(200, 21) };
            textStandbyFile = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 100), Name = "textStandbyFile", Size = new Size(398, 21) };
            SuspendLayout();
            Controls.Add(checkReplace);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 32), Text = "Recovery state:" });
            Controls.Add(comboRecovery);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 82), Text = "Standby file (WITH STANDBY):" });
            Controls.Add(textStandbyFile);
            Font = new Font("Tahoma", 8.25F);
            Name = "RestoreSettingsView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            var settings = _Data.Parameters.RestoringSettings;
            checkReplace.Checked = settings.Replace;
            comboRecovery.SelectedItem = settings.RecoveryMode;
            textStandbyFile.Text = settings.StandbyFile;
        }

        public void Apply()
        {
            var settings = _Data.Parameters.RestoringSettings;
            settings.Replace = checkReplace.Checked;
            // Apply needs an item to be selected, because the unboxing cast requires a value.
            settings.RecoveryMode = (RestoreRecoveryType)comboRecovery.SelectedItem;
            // Surrounding spaces are dropped from the standby file path.
            settings.StandbyFile = textStandbyFile.Text.Trim();
        }
    }
}
