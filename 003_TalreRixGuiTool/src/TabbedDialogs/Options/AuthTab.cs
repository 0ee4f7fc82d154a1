/*
 * Shows the login and password from the options data and writes each edit back, the login trimmed.
 */
using System.Windows.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    /// <summary>
    /// The Authentication tab: the login and password of the account the agent works under.
    /// </summary>
    internal partial class AuthTab : UserControl, IOptionsTabView
    {
        private AuthTabData _Data;

        public AuthTab()
        {
            InitializeComponent();
        }

        public void UpdateView(OptionsFormData data)
        {
            bool init = _Data == null;
            _Data = data.AuthTab;
            textLogin.Text = _Data.Login;
            textPassword.Text = _Data.Password;
            // Handlers hook up once, on the first call; they read _Data when fired, so later calls
            // redirect edits to the new data.
            if (!init) return;
            textLogin.TextChanged += (s, e) => _Data.Login = textLogin.Text.Trim();
            textPassword.TextChanged += (s, e) => _Data.Password = textPassword.Text;
        }
    }
}
