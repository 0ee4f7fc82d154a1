using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// The agents the GUI works with and the SQL Servers registered through each; kept in the
    /// GUI's work folder between runs. The local agent is always in the list, on the port its own
    /// configuration names.
    /// </summary>
    public class AgentListStore
    {
        public const string FILE_NAME = "Agents.xml";

        /// <summary>
        /// Properties of the GUI's Remoting client channel (timeout in milliseconds).
        /// </summary>
        internal static readonly IDictionary ChannelOptions = new Hashtable { { "timeout", 30000 } };

        /// <summary>
        /// The account the agents are activated under, as the last activation stored it.
        /// </summary>
        public static int MasterId { get; private set; }
        public static string MasterEmail { get; private set; }

        private readonly List<AgentWrapper> _Agents = new List<AgentWrapper>();
        private readonly string _FileName;

        public AgentWrapper LocalAgent { get; private set; }

        public IDictionary ChannelOptionSet
        {
            get { return ChannelOptions; }
        }

        public IEnumerable<AgentWrapper> AllAgents
        {
            get { return _Agents; }
        }

        /// <summary>
        /// The agents that have at least one SQL Server registered.
        /// </summary>
        public IList<AgentWrapper> RegisteredAgents
        {
            get { return _Agents.Where(x => x.SqlServers.Count > 0).ToList(); }
        }

        /// <summary>
        /// Reads the list from the file (none yet gives an empty list) and adds the local agent.
        /// </summary>
        public AgentListStore(string fileName)
        {
            _FileName = fileName;
            if (File.Exists(fileName) && new FileInfo(fileName).Length > 0)
            {
                StoredList stored;
                using (var stream = File.OpenRead(fileName))
                    stored = (StoredList)new XmlSerializer(typeof(StoredList)).Deserialize(stream);
                MasterId = stored.MasterId;
                MasterEmail = stored.MasterEmail;
                foreach (var storedAgent in stored.Agents)
                {
                    var agent = new AgentWrapper(storedAgent.Host, storedAgent.Port);
                    foreach (var server in storedAgent.SqlServers)
                        agent.AddSqlServer(server);
                    _Agents.Add(agent);
                }
            }

            LocalAgent = _Agents.FirstOrDefault(x => x.IsLocalServer);
            int localPort = AgentConfigSettings.Load(AgentConfigSettings.GetDefaultFileName()).Port;
            if (LocalAgent == null)
            {
                LocalAgent = new AgentWrapper(Dns.GetHostName(), localPort);
                _Agents.Insert(0, LocalAgent);
            }
            else
                LocalAgent.Port = localPort;
        }

        public static AgentListStore Load()
        {
            return new AgentListStore(Path.Combine(RepositoryBLL.AppInfo.GuiToolWorkFolder, FILE_NAME));
        }

        public void Save()
        {
            var stored = new StoredList { MasterId = MasterId, MasterEmail = MasterEmail };
            foreach (var agent in _Agents)
                stored.Agents.Add(new StoredAgent
                {
                    Host = agent.Host,
                    Port = agent.Port,
                    SqlServers = agent.SqlServers.Select(x => x.SqlServerInfo).ToList()
                });
            using (var stream = File.Create(_FileName))
                new XmlSerializer(typeof(StoredList)).Serialize(stream, stored);
        }

        public static void SetMasterData(int masterId, string masterEmail)
        {
            MasterId = masterId;
            MasterEmail = masterEmail;
        }

        public IEnumerable<SqlServerItem> GetSqlServers()
        {
            return _Agents.SelectMany(x => x.SqlServers);
        }

        /// <summary>
        /// Server names compare case-insensitively; null when none is registered under the name.
        /// </summary>
        public SqlServerItem FindSqlServer(string sqlServerName)
        {
            return GetSqlServers().FirstOrDefault(x => string.Compare(x.SqlServerInfo.Name, sqlServerName, true) == 0);
        }

        /// <summary>
        /// The agent on that host: every name of this machine finds the local agent.
        /// </summary>
        public AgentWrapper FindTheSameAgent(string host)
        {
            if (IsLocalHost(host))
                return LocalAgent;
            return _Agents.FirstOrDefault(x => string.Compare(x.Host, host, true) == 0);
        }

        /// <summary>
        /// "host\instance" and "host,port" give the host; "." and "(local)" are this machine.
        /// </summary>
        public static string ExtractHostFromInstanceName(string instanceName)
        {
            string host = instanceName ?? string.Empty;
            int pos = host.IndexOfAny(new[] { '\\', ',' });
            if (pos >= 0)
                host = host.Substring(0, pos);
            host = host.Trim();
            if (host == "." || string.Compare(host, "(local)", true) == 0 || host.Length == 0)
                return Dns.GetHostName();
            return host;
        }

        internal static bool IsLocalHost(string host)
        {
            if (string.IsNullOrEmpty(host)) return false;
            return host == "." || host == "127.0.0.1" || host == "::1"
                || string.Compare(host, "localhost", true) == 0
                || string.Compare(host, "(local)", true) == 0
                || string.Compare(host, Dns.GetHostName(), true) == 0
                || string.Compare(host, Environment.MachineName, true) == 0;
        }

        [XmlRoot("Agents")]
        public class StoredList
        {
            public int MasterId;
            public string MasterEmail;
            [XmlElement("Agent")]
            public List<StoredAgent> Agents = new List<StoredAgent>();
        }

        public class StoredAgent
        {
            public string Host;
            public int Port;
            [XmlElement("SqlServer")]
            public List<SqlServerInfo> SqlServers = new List<SqlServerInfo>();
        }
    }
}
