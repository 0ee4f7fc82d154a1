using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    /// <summary>
    /// The agent of another machine, reached through the stored procedures (interface 1) that
    /// the GUI installs into that machine's SQL Server beside dbo.sp_talrerix_getversion. A call
    /// before the set is installed fails with SQL error 2812, reported in ErrorCode.
    /// </summary>
    public class RemoteAgentAdapter : IAgentAdapter
    {
        private readonly SqlConnection _Connection;

        public RemoteAgentAdapter(SqlConnection connection)
        {
            _Connection = connection;
        }

        /// <summary>
        /// The agent's configuration file, as the procedure reads it (XML of AgentConfigSettings).
        /// </summary>
        public ConfigSettingsResult GetConfigSettings()
        {
            var result = new ConfigSettingsResult(Execute("dbo.sp_talrerix_getconfigsettings"));
            var xml = result.Value as string;
            if (!string.IsNullOrEmpty(xml))
                result.Value = new XmlSerializer(typeof(AgentConfigSettings)).Deserialize(new StringReader(xml));
            return result;
        }

        public ProcResult StartService()
        {
            return Execute("dbo.sp_talrerix_startservice");
        }

        public ProcResult StopService()
        {
            return Execute("dbo.sp_talrerix_stopservice");
        }

        /// <summary>
        /// The procedure answers the ServiceState value of the agent's service.
        /// </summary>
        public AgentStatusResult GetAgentStatus()
        {
            var proc = Execute("dbo.sp_talrerix_getservicestate");
            var result = new AgentStatusResult { ErrorMessage = proc.ErrorMessage, State = ServiceState.NotInstalled };
            if (string.IsNullOrEmpty(proc.ErrorMessage) && proc.Value != null)
                result.State = (ServiceState)Convert.ToInt32(proc.Value);
            return result;
        }

        public ProcResult ReadKeyFile()
        {
            return Execute("dbo.sp_talrerix_readkeyfile");
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Runs the procedure and takes the first column of its first row as the value.
        /// </summary>
        private ProcResult Execute(string procedure)
        {
            var result = new ProcResult();
            try
            {
                using (var command = new SqlCommand(procedure, _Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    var value = command.ExecuteScalar();
                    result.Value = value is DBNull ? null : value;
                }
            }
            catch (SqlException ex)
            {
                result.ErrorCode = ex.Number;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
