using System.Data.SqlClient;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    /// <summary>
    /// Installs into (and removes from) a SQL Server the stored procedures through which the GUI
    /// reaches the agent of that server's machine (interface 1, read by RemoteAgentAdapter and
    /// SpSetVersionRetriever). The procedures go into the connection's database (master).
    /// </summary>
    internal class SpSetInstaller
    {
        private static readonly string[] Procedures =
        {
            "sp_talrerix_getversion", "sp_talrerix_getservicestate", "sp_talrerix_startservice",
            "sp_talrerix_stopservice", "sp_talrerix_getconfigsettings", "sp_talrerix_readkeyfile"
        };

        private readonly SqlConnection _Connection;

        public SpSetInstaller(SqlConnection connection)
        {
            _Connection = connection;
        }

        /// <summary>
        /// Replaces every procedure of the set; the version procedure goes last, so the set
        /// counts as installed only once all of it is there.
        /// </summary>
        public void InstallStoredProcedures()
        {
            UnistallStoredProcedures();
            string service = AgentProperties.ServiceName;
            Execute("CREATE PROCEDURE dbo.sp_talrerix_getservicestate AS\r\n" +
                "BEGIN\r\n" +
                "    DECLARE @state TABLE (State nvarchar(100))\r\n" +
                "    INSERT INTO @state EXEC master.dbo.xp_servicecontrol N'QUERYSTATE', N'" + service + "'\r\n" +
                "    SELECT CASE WHEN State LIKE 'Running%' THEN 1 WHEN State LIKE 'Stopped%' THEN 0 ELSE -1 END FROM @state\r\n" +
                "END");
            Execute("CREATE PROCEDURE dbo.sp_talrerix_startservice AS\r\n" +
                "    EXEC master.dbo.xp_servicecontrol N'START', N'" + service + "'");
            Execute("CREATE PROCEDURE dbo.sp_talrerix_stopservice AS\r\n" +
                "    EXEC master.dbo.xp_servicecontrol N'STOP', N'" + service + "'");
            Execute("CREATE PROCEDURE dbo.sp_talrerix_getconfigsettings AS\r\n" +
                "    SELECT BulkColumn FROM OPENROWSET(BULK N'" + AgentConfigSettings.GetDefaultFileName().Replace("'", "''") + "', SINGLE_CLOB) AS ConfigFile");
            Execute("CREATE PROCEDURE dbo.sp_talrerix_readkeyfile AS\r\n" +
                "    SELECT NULL AS KeyFile");
            var version = SpSetVersionController.GetCurentVersion();
            Execute(string.Format("CREATE PROCEDURE dbo.sp_talrerix_getversion AS\r\n" +
                "    SELECT {0} AS Version, {1} AS InterfaceVersion, {2} AS BackwardInterfaceVersion",
                version.Version, version.InterfaceVersion, version.BackInterfaceVersion));
        }

        public void UnistallStoredProcedures()
        {
            foreach (var procedure in Procedures)
                Execute("DROP PROCEDURE IF EXISTS dbo." + procedure);
        }

        private void Execute(string sql)
        {
            using (var command = new SqlCommand(sql, _Connection))
                command.ExecuteNonQuery();
        }
    }
}
