using System;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// The program's message box: an icon, the text, an optional check box (a question to the user,
    /// or "don't show this again") and either the standard buttons or buttons of its own captions.
    /// </summary>
    public partial class CommonMessageForm : Form
    {
        private string _HelpTopic;
        private bool _CheckboxActivated;

        public CommonMessageForm()
        {
            InitializeComponent();
            Text = AppInfo.Name;
        }

        public bool CheckBoxChecked
        {
            get { return checkBox.Checked; }
        }

        public bool DontShowInFuture
        {
            get { return checkBox.Checked; }
        }

        /// <summary>
        /// Shows the check box with this question; its answer is read from CheckBoxChecked.
        /// </summary>
        public void Activate_Checkbox(string text)
        {
            checkBox.Text = text;
            _CheckboxActivated = true;
        }

        /// <summary>
        /// With a topic, the form gets a Help button that opens it.
        /// </summary>
        public void SetHelpTopic(string helpTopic)
        {
            _HelpTopic = helpTopic;
        }

        public DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(owner, text, buttons, icon, false);
        }

        /// <summary>
        /// With showDontShowInFuture, the check box offers not to show this message again.
        /// </summary>
        public DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, bool showDontShowInFuture)
        {
            if (showDontShowInFuture && !_CheckboxActivated)
                Activate_Checkbox("Do not show this message again");
            return ShowWith(owner, text, GetStandardButtons(buttons), icon);
        }

        public DialogResult Show(IWin32Window owner, string text, AdvancedMsgBoxSettings settings)
        {
            return ShowWith(owner, text, settings.Buttons, settings.Icon);
        }

        private DialogResult ShowWith(IWin32Window owner, string text, ButtonDescription[] buttons, MessageBoxIcon icon)
        {
            labelText.Text = text;
            pictureIcon.Image = GetIcon(icon);
            checkBox.Visible = _CheckboxActivated;

            panelButtons.Controls.Clear();
            // The flow runs right to left, so the buttons are added from the last one.
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                var button = new Button { Text = buttons[i].Text, DialogResult = buttons[i].Result, AutoSize = true, MinimumSize = new Size(75, 23) };
                panelButtons.Controls.Add(button);
                if (i == 0)
                    AcceptButton = button;
                if (buttons[i].Result == DialogResult.Cancel || buttons[i].Result == DialogResult.No || buttons.Length == 1)
                    CancelButton = button;
            }
            if (!string.IsNullOrEmpty(_HelpTopic))
            {
                var help = new Button { Text = "&Help", AutoSize = true, MinimumSize = new Size(75, 23) };
                help.Click += (s, e) => Help.ShowHelp(this, _HelpTopic);
                panelButtons.Controls.Add(help);
            }

            // Mono's auto-sizing leaves the docked check box and buttons out of the form's size.
            AutoSize = false;
            ClientSize = new Size(Math.Max(Math.Max(labelText.Right, panelButtons.PreferredSize.Width), _CheckboxActivated ? checkBox.PreferredSize.Width : 0) + Padding.Right,
                Math.Max(labelText.Bottom, pictureIcon.Bottom) + 12 + (_CheckboxActivated ? checkBox.Height : 0) + panelButtons.Height);
            return ShowDialog(owner);
        }

        private static ButtonDescription[] GetStandardButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { new ButtonDescription(DialogResult.OK, "OK"), new ButtonDescription(DialogResult.Cancel, "Cancel") };
                case MessageBoxButtons.YesNo:
                    return new[] { new ButtonDescription(DialogResult.Yes, "&Yes"), new ButtonDescription(DialogResult.No, "&No") };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { new ButtonDescription(DialogResult.Yes, "&Yes"), new ButtonDescription(DialogResult.No, "&No"), new ButtonDescription(DialogResult.Cancel, "Cancel") };
                case MessageBoxButtons.RetryCancel:
                    return new[] { new ButtonDescription(DialogResult.Retry, "&Retry"), new ButtonDescription(DialogResult.Cancel, "Cancel") };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { new ButtonDescription(DialogResult.Abort, "&Abort"), new ButtonDescription(DialogResult.Retry, "&Retry"), new ButtonDescription(DialogResult.Ignore, "&Ignore") };
                default:
                    return new[] { new ButtonDescription(DialogResult.OK, "OK") };
            }
        }

        private static Image GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                default: return null;
            }
        }
    }
}
