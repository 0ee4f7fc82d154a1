/*
 * Offers four fixed periods in a drop-down, raises ValueChanged whenever the choice changes, and
 * turns the current choice into a history range ending at the moment of the call.
 */
using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// Chooses the period a history section lists: the last day, week, month or year, up to now.
    /// </summary>
    public class DateRangeControl : UserControl
    {
        private static readonly string[] Captions = { "Last 24 hours", "Last 7 days", "Last 30 days", "Last 365 days" };
        /// <summary>
        /// Days pairs with Captions by index, so both arrays must keep the same length and order.
        /// </summary>
        private static readonly int[] Days = { 1, 7, 30, 365 };

        private ComboBox comboRange;

        public event EventHandler ValueChanged;

        public DateRangeControl()
        {
            comboRange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, Name = "comboRange" };
            comboRange.Items.AddRange(Captions);
            // Set before the handler is attached, so the default week raises no ValueChanged.
            comboRange.SelectedIndex = 1;
            comboRange.SelectedIndexChanged += (s, e) =>
            {
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            };
            Controls.Add(comboRange);
            Name = "DateRangeControl";
            Size = new System.Drawing.Size(159, 25);
        }

        /// <summary>
        /// The chosen period, ending now.
        /// </summary>
        public HistoryRange GetHistoryRange()
        {
            DateTime now = DateTime.UtcNow;
            // Index 2 gives now minus 30 days up to now, in UTC.
            return new HistoryRange(now.AddDays(-Days[comboRange.SelectedIndex]), now);
        }
    }
}
