/*
 * Pairs a CheckBox with an InfoIcon placed just right of its caption. Caption, Checked and
 * CheckState pass straight through to the inner box, and its CheckedChanged is raised again with
 * this control as sender. Anything that can move or resize the parts (the caption, the tool tip,
 * the box's own size) calls Arrange, which repositions the icon and, when AutoSize is on, resizes
 * the control to GetPreferredSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A check box with an InfoIcon after its caption, shown while it has a tool tip.
    /// </summary>
    public class CheckBoxInfo : UserControl
    {
        private readonly CheckBox _CheckBox;
        private readonly InfoIcon _Info;
        private string _Tooltip;

        public event EventHandler CheckedChanged;

        public CheckBoxInfo()
        {
            _CheckBox = new CheckBox { AutoSize = true, Location = new Point(0, 0) };
            _Info = new InfoIcon { Visible = false };
            // The sender is replaced so handlers see this control, not the inner box.
            _CheckBox.CheckedChanged += (s, e) => { if (CheckedChanged != null) CheckedChanged(this, e); };
            // A new caption or font resizes the auto-sized box; re-arranging keeps the icon two
            // pixels past its right edge.
            _CheckBox.SizeChanged += (s, e) => Arrange();
            Controls.Add(_CheckBox);
            Controls.Add(_Info);
        }

        public string Caption
        {
            get { return _CheckBox.Text; }
            set { _CheckBox.Text = value; Arrange(); }
        }

        public bool Checked
        {
            get { return _CheckBox.Checked; }
            set { _CheckBox.Checked = value; }
        }

        public CheckState CheckState
        {
            get { return _CheckBox.CheckState; }
            set { _CheckBox.CheckState = value; }
        }

        public string Tooltip
        {
            get { return _Tooltip; }
            set
            {
                _Tooltip = value;
                _Info.SetTooltip(value);
                // A null or empty tool tip hides the icon, and the preferred size then ignores it.
                _Info.Visible = !string.IsNullOrEmpty(value);
                Arrange();
            }
        }

        private void Arrange()
        {
            // Centred vertically on the box but never above the top: box height 17 and icon height
            // 19 give (17 - 19) / 2 = -1, so Y is 0.
            _Info.Location = new Point(_CheckBox.Right + 2, Math.Max(0, (_CheckBox.Height - _Info.Height) / 2));
            if (AutoSize)
                Size = GetPreferredSize(Size.Empty);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The right edge of the last visible part: a box ending at 120 puts a 19-pixel icon at
            // 122, giving width 141. The proposed size is ignored.
            int width = _Info.Visible ? _Info.Right : _CheckBox.Right;
            return new Size(width, Math.Max(_CheckBox.Height, _Info.Visible ? _Info.Bottom : 0));
        }
    }
}
