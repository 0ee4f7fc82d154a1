/*
 * Schedule page for a scheduled restore. It holds whether the task is enabled, its daily start
 * time, and an optional repeat frequency with its measure. UpdateView fits the stored values into
 * the controls' ranges. Apply writes them back with the seconds removed from the start time,
 * preferring the frequency text the user typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// When the task runs: its start time, and how often after it the same day (none: once a day).
    /// </summary>
    internal class ScenarioView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal CheckBox checkEnabled;
        internal DateTimePicker timeStart;
        internal NumericUpDown numericFrequency;
        internal ComboBox comboMeasure;
        private Label labelStart;
        private Label labelFrequency;

        public ScenarioView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
            // Measure is stored as an index into ScenarioMeasures.
            comboMeasure.Items.AddRange(ScheduleRestoreWizardData.ScenarioMeasures);
        }

        private void InitializeComponent()
        {
            checkEnabled = new CheckBox();
            labelStart = new Label();
            timeStart = new DateTimePicker();
            labelFrequency = new Label();
            numericFrequency = new NumericUpDown();
            comboMeasure = new ComboBox();
            SuspendLayout();
            checkEnabled.AutoSize = true;
            checkEnabled.Location = new Point(0, 0);
            checkEnabled.Name = "checkEnabled";
            checkEnabled.Text = "Run this scheduled restore";
            labelStart.AutoSize = true;
            labelStart.Location = new Point(0, 35);
            labelStart.Name = "labelStart";
            labelStart.Text = "Start at:";
            timeStart.Format = DateTimePickerFormat.Custom;
            timeStart.CustomFormat = "HH:mm";
            timeStart.ShowUpDown = true;
            timeStart.Location = new Point(170, 32);
            timeStart.Name = "timeStart";
            timeStart.Size = new Size(80, 21);
            labelFrequency.AutoSize = true;
            labelFrequency.Location = new Point(0, 68);
            labelFrequency.Name = "labelFrequency";
            labelFrequency.Text = "Then every (0: once a day):";
            labelFrequency.Size = new Size(160, 13);
            numericFrequency.Location = new Point(170, 65);
            numericFrequency.Maximum = 1000;
            numericFrequency.Name = "numericFrequency";
            numericFrequency.Size = new Size(60, 21);
            comboMeasure.DropDownStyle = ComboBoxStyle.DropDownList;
            comboMeasure.Location = new Point(236, 65);
            comboMeasure.Name = "comboMeasure";
            comboMeasure.Size = new Size(90, 21);
            Controls.Add(checkEnabled);
            Controls.Add(labelStart);
            Controls.Add(timeStart);
            Controls.Add(labelFrequency);
            Controls.Add(numericFrequency);
            Controls.Add(comboMeasure);
            Font = new Font("Tahoma", 8.25F);
            Name = "ScenarioView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            var task = _Data.Parameters;
            checkEnabled.Checked = task.Enabled;
            // The start time is stored as ticks since midnight and shown on today's date. For
            // example, 306,000,000,000 ticks shows as 08:30.
            timeStart.Value = DateTime.Today + new TimeSpan(task.StartTimeTicks);
            // Values above the control's maximum of 1000 are shown as 1000.
            numericFrequency.Value = Math.Min(task.Frequency, (int)numericFrequency.Maximum);
            // The index is clamped into the list, so -1 shows the first measure and 7 with three
            // items shows the last.
            comboMeasure.SelectedIndex = Math.Max(0, Math.Min(task.Measure, comboMeasure.Items.Count - 1));
        }

        public void Apply()
        {
            var task = _Data.Parameters;
            task.Enabled = checkEnabled.Checked;
            // Whole minutes are kept. For example, 08:30:45 is stored as 08:30.
            task.StartTimeTicks = timeStart.Value.TimeOfDay.Ticks - timeStart.Value.TimeOfDay.Ticks % TimeSpan.TicksPerMinute;
            // Mono's NumericUpDown keeps typed text out of Value until it validates it.
            int frequency;
            // Text "12" gives 12, "-5" gives 0, and text that is not a number falls back to Value.
            // Parsed text is not capped at the control's maximum.
            task.Frequency = int.TryParse(numericFrequency.Text, out frequency) ? Math.Max(0, frequency) : (int)numericFrequency.Value;
            // This is -1 when nothing is selected, which ScenarioModel reports whenever Frequency
            // is above 0.
            task.Measure = comboMeasure.SelectedIndex;
        }
    }
}
