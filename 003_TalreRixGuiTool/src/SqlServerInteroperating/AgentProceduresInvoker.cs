/*
 * Plain result holders for agent procedure calls. ProcResult carries a raw value with error text
 * and code, and ConfigSettingsResult wraps a ProcResult to expose its value as
 * AgentConfigSettings.
 */
using System.Data.SqlClient;
using System.Xml.Serialization;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    public class ProcResult
    {
        public object Value;
        public string ErrorMessage;
        public int ErrorCode;
    }

    public class AgentStatusResult
    {
        public ServiceState State;
        public string ErrorMessage;
    }

    public class ConfigSettingsResult : ProcResult
    {
        /// <summary>
        /// Uses an as-cast, so this is null when Value is null or holds any other type.
        /// </summary>
        public AgentConfigSettings Settings { get { return Value as AgentConfigSettings; } }

        public ConfigSettingsResult() { }

        /// <summary>
        /// Copies all three fields; Value is copied as a reference, not cloned.
        /// </summary>
        public ConfigSettingsResult(ProcResult result)
        {
            this.ErrorCode = result.ErrorCode;
            this.ErrorMessage = result.ErrorMessage;
            this.Value = result.Value;
        }
    }
}
