using System.Data.SqlClient;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    /// <summary>
    /// What the registration needs to know of a server before it talks to the agent: whether
    /// it is this machine's, the login's rights, the stored-procedure set and the agent's
    /// service state and settings.
    /// </summary>
    internal static class SpSetInfoRetriever
    {
        /// <summary>
        /// Error 2812 (no such procedure) from the version call means the set is not installed.
        /// The agent of another machine is asked through the set, so without it its service
        /// counts as not installed.
        /// </summary>
        public static SpSetProperties GetProperties(SqlServerInfo info, SqlConnection connection)
        {
            var properties = new SpSetProperties();
            string name = info.Name;
            int portPos = name.LastIndexOf(',');
            if (portPos > 0)
                name = name.Substring(0, portPos);
            properties.IsLocalServer = AgentListStore.IsLocalHost(AgentListStore.ExtractHostFromInstanceName(name));
            properties.HasSaPermission = new SqlAdapter(connection).CanBackupAndRestore();

            try
            {
                properties.StoredProceduresVersion = SpSetVersionRetriever.GetVersion(connection);
                properties.SpSetInstalled = true;
                properties.HowToUpdateSpSet = new SpSetVersionValidator(SpSetVersionController.GetCurentVersion())
                    .NeedUpdateSpSet(properties.StoredProceduresVersion);
            }
            catch (SqlException exc)
            {
                if (exc.Number != 2812)
                    throw;
            }

            properties.ServiceStatus = ServiceState.NotInstalled;
            if (properties.IsLocalServer || properties.CanUseSpSet)
            {
                IAgentAdapter adapter = properties.IsLocalServer
                    ? (IAgentAdapter)new LocalAgentAdapter()
                    : new RemoteAgentAdapter(connection);
                using (adapter)
                {
                    properties.ServiceStatus = adapter.GetAgentStatus().State;
                    properties.ConfigSettings = (AgentConfigSettings)adapter.GetConfigSettings().Value;
                }
            }
            properties.NeedToInstallAgent = properties.ServiceStatus == ServiceState.NotInstalled;
            return properties;
        }
    }
}
