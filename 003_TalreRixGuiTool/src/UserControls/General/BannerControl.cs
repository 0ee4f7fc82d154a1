/*
 * Displays one DashboardBanner as a bordered strip: the message fills the left and an auto-sized
 * button panel sits at the right. Init may be called again to swap banners; it clears the old
 * buttons and builds one per description. Each button raises Action with its description's action
 * and, when the banner implements IContainUrl, the banner's Url. GetBanner returns the banner Init
 * last stored, or null before the first Init.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// One dashboard banner: its message, coloured by severity, and its buttons, each raising
    /// Action with the button's action (and the banner's address, where it has one).
    /// </summary>
    public class BannerControl : UserControl
    {
        private DashboardBanner _Banner;
        private Label labelMessage;
        private FlowLayoutPanel panelButtons;

        public event EventHandler<BannerEventArgs> Action;

        public BannerControl()
        {
            labelMessage = new Label { Dock = DockStyle.Fill, Padding = new Padding(8, 0, 0, 0), TextAlign = ContentAlignment.MiddleLeft, Name = "labelMessage" };
            panelButtons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Padding = new Padding(4), Name = "panelButtons" };
            // The Fill label is added before the Right panel, so the panel is docked first and the
            // label fills only the space left of it.
            Controls.Add(labelMessage);
            Controls.Add(panelButtons);
            BorderStyle = BorderStyle.FixedSingle;
            Name = "BannerControl";
            Size = new Size(500, 36);
        }

        public void Init(DashboardBanner banner)
        {
            _Banner = banner;
            labelMessage.Text = banner.Message;
            // Warning gets a light orange; every other severity uses SystemColors.Info.
            BackColor = banner.Severity == BannerSeverity.Warning ? Color.FromArgb(255, 235, 200) : SystemColors.Info;
            // Cleared before the null check, so a banner without buttons shows none rather than
            // the previous banner's.
            panelButtons.Controls.Clear();
            if (banner.Buttons == null) return;
            // Null when the banner does not implement IContainUrl; the event then carries a null
            // url.
            var container = banner as IContainUrl;
            foreach (var description in banner.Buttons)
            {
                var button = new Button { Text = description.Text, AutoSize = true };
                // Copied to a local so each button's handler keeps its own description's action.
                var action = description.Action;
                button.Click += (s, e) =>
                {
                    // Read at click time, so handlers subscribed after Init still receive the
                    // event; with none, the click does nothing.
                    if (Action != null)
                        Action(this, new BannerEventArgs(action, container != null ? container.Url : null));
                };
                panelButtons.Controls.Add(button);
            }
        }

        public DashboardBanner GetBanner()
        {
            return _Banner;
        }
    }
}
