using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A caption followed by an InfoIcon whose tool tip explains it.
    /// </summary>
    public class LabelInfo : UserControl
    {
        private readonly Label _Label = new Label { AutoSize = true };
        private readonly InfoIcon _Icon = new InfoIcon();
        private string _Tooltip;

        public LabelInfo()
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Dock = DockStyle.Fill, Margin = new Padding(0) };
            _Label.Margin = new Padding(0, 2, 0, 0);
            _Icon.Margin = new Padding(0);
            panel.Controls.Add(_Label);
            panel.Controls.Add(_Icon);
            Controls.Add(panel);
        }

        public string Caption
        {
            get { return _Label.Text; }
            set { _Label.Text = value; }
        }

        public string Tooltip
        {
            get { return _Tooltip; }
            set
            {
                _Tooltip = value;
                _Icon.SetTooltip(value);
            }
        }
    }
}
