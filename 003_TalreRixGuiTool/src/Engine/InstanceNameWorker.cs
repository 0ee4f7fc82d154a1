using System;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Instance names as the GUI keeps and compares them.
    /// </summary>
    internal static class InstanceNameWorker
    {
        private const string DefaultInstance = "MSSQLSERVER";

        /// <summary>
        /// The long form of a name: "." or "(local)" becomes this machine's name, a default
        /// instance loses its "\MSSQLSERVER", a port (",1433") stays. "(local)\SQLEXPRESS,1500"
        /// gives "HOST\SQLEXPRESS,1500".
        /// </summary>
        public static string GetProccessedLongInstanceName(string instanceName)
        {
            string name = (instanceName ?? string.Empty).Trim();
            string port = string.Empty;
            int portPos = name.LastIndexOf(',');
            if (portPos > 0)
            {
                port = name.Substring(portPos);
                name = name.Substring(0, portPos);
            }
            string instance = string.Empty;
            int instancePos = name.IndexOf('\\');
            if (instancePos >= 0)
            {
                instance = name.Substring(instancePos);
                name = name.Substring(0, instancePos);
            }
            if (string.Compare(instance, "\\" + DefaultInstance, true) == 0)
                instance = string.Empty;
            if (name == "." || string.Compare(name, "(local)", true) == 0)
                name = Environment.MachineName;
            return name + instance + port;
        }

        public static bool IsLocalHost(string host)
        {
            return AgentListStore.IsLocalHost(host);
        }
    }
}
