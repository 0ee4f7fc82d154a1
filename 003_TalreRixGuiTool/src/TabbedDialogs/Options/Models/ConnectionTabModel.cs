/*
 * Reads and writes the agent's network settings: port, local-only mode and the firewall exception
 * flag. Loading goes through a new LocalAgentAdapter rather than the query executor, copies the
 * result into the shared data object and stores a copy in PrevData. Saving sends a complete
 * AgentConfigSettings through the query executor, and only when the agent is on the local server
 * and the values differ from that copy. Errors come back as a message string, except a missing
 * settings object on load, which throws.
 */
using System;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    class ConnectionTabModel : BaseOptionsTabModel
    {
        private readonly ConnectionTabData _Data;
        private readonly ConnectionTab _Tab;
        public override string Title
        {
            get { return "Connectivity Settings"; }
        }
        public ConnectionTabModel(OptionsFormModel model, ConnectionTabData data, ConnectionTab tab)
            : base(model, tab)
        {
            this._Data = data;
            this._Tab = tab;
        }

        protected override string LoadSettingsBody()
        {
            Engine.LocalAgentAdapter agent = new TalreRix.GuiTool.Engine.LocalAgentAdapter();
            SqlServerInteroperating.ConfigSettingsResult res = agent.GetConfigSettings();
            // The error message is checked before Settings, so a failed call returns its message
            // instead of throwing.
            if (!string.IsNullOrEmpty(res.ErrorMessage))
            {
                return res.ErrorMessage;
            }

            if (res.Settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            AgentConfigSettings cfg = res.Settings;
            this._Data.Port = cfg.Port;
            this._Data.LocalOnly = cfg.OnlyLocalConnection;
            this._Data.AddFirewallException = cfg.NeedAddExceptionToFirewall;

            Model.PrevData.ConnectionTab = new ConnectionTabData(_Data);
            return string.Empty;
        }

        protected override string SaveSettingsBody(OptionsFormData prevData)
        {
            // On a non-local server, edits on this page are not sent, and an empty string is
            // returned just as for a successful save.
            if (Model.Agent.IsLocalServer && !_Data.IsEquals(prevData.ConnectionTab))
            {
                // All three fields are sent together, so unchanged ones are resent with their
                // current values.
                AgentConfigSettings newSettings = new TalreRix.SharedLocalBLL.DAL.AgentConfigSettings()
                {
                    Port = _Data.Port,
                    NeedAddExceptionToFirewall = _Data.AddFirewallException,
                    OnlyLocalConnection = _Data.LocalOnly,
                };

                SharedLocalBLL.IServiceManager_10 qe = Model.GetQueryExecutor();

                var res = qe.SetConfigSettings(newSettings);
                if (!String.IsNullOrEmpty(res.Error))
                    return res.Error;

                return String.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Enabling and disabling the controls is left to the view.
        /// </summary>
        protected override void SetEnabled()
        {
            _Tab.SetEnabled();
        }
    }
}
