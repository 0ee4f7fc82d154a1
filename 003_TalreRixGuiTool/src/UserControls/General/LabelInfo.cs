using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A caption with an InfoIcon after it that shows the tool tip; the icon alone where the
    /// caption is empty.
    /// </summary>
    public class LabelInfo : UserControl
    {
        private readonly Label _Label = new Label { AutoSize = true };
        private readonly InfoIcon _Info = new InfoIcon();
        private string _Tooltip;

        public LabelInfo()
        {
            Controls.Add(_Label);
            Controls.Add(_Info);
            _Label.SizeChanged += (s, e) => _Info.Left = _Label.Text.Length == 0 ? 0 : _Label.Right + 2;
        }

        public string Caption
        {
            get { return _Label.Text; }
            set { _Label.Text = value; }
        }

        public string Tooltip
        {
            get { return _Tooltip; }
            set { _Info.SetTooltip(_Tooltip = value); }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(_Info.Right, System.Math.Max(_Label.Height, _Info.Height));
        }
    }
}
