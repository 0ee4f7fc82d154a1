using System.Windows.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    /// <summary>
    /// The Connectivity Settings tab: the port of the agent's channel, local connections only, and
    /// the firewall exception. Only the agent of this machine can be changed here.
    /// </summary>
    internal partial class ConnectionTab : UserControl, IOptionsTabView
    {
        private ConnectionTabData _Data;
        private ConnectionTabData _Loaded;
        private bool _IsLocal;

        public ConnectionTab()
        {
            InitializeComponent();
        }

        public void UpdateView(OptionsFormData data)
        {
            bool init = _Data == null;
            _Data = data.ConnectionTab;
            _Loaded = new ConnectionTabData(_Data);
            _IsLocal = data.Model.Agent.IsLocalServer;
            numericPort.Value = _Data.Port;
            checkLocalOnly.Checked = _Data.LocalOnly;
            checkFirewall.Checked = _Data.AddFirewallException;
            if (!init) return;
            numericPort.ValueChanged += (s, e) => _Data.Port = (int)numericPort.Value;
            checkLocalOnly.CheckedChanged += (s, e) => _Data.LocalOnly = checkLocalOnly.Checked;
            checkFirewall.CheckedChanged += (s, e) => _Data.AddFirewallException = checkFirewall.Checked;
        }

        /// <summary>
        /// The settings are saved for the agent of this machine only.
        /// </summary>
        public void SetEnabled()
        {
            Enabled = true;
            numericPort.Enabled = checkLocalOnly.Enabled = checkFirewall.Enabled = _IsLocal;
            labelNote.Visible = !_IsLocal;
        }

        /// <summary>
        /// The agent opens its channel with the new settings only when it starts again.
        /// </summary>
        public bool RequiredRestart()
        {
            return _Loaded != null && _IsLocal && !_Data.IsEquals(_Loaded);
        }
    }
}
