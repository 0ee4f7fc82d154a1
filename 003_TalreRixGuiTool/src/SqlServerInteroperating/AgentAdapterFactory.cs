/*
 * Checks whether a server's sp_set procedure set fits this tool, then builds the matching agent
 * adapter. CanConnectTo reads the server's SpSetVersion and compares it with the version from
 * SpSetVersionController. It turns the verdict, or a SQL or invalid-operation error, into messages
 * on a CanConnectResult, and the Version carried there is what CreateAdapter expects. Local agents
 * skip the check and the query and get LocalAgentAdapter.
 */
using System;
using TalreRix.GuiTool.Engine;
using System.Data.SqlClient;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    /// <summary>
    /// Стратегия выбора версии адаптера в зависимости от наличия
    /// и версии выхватки sp_set, установленного на целевом сервере
    /// </summary>
    public class AgentAdapterFactory
    {
        public class CanConnectResult : AgentConnectionResult
        {
            public SpSetVersion Version;
        }

        public CanConnectResult CanConnectTo(AgentWrapper agent, SqlConnection connection)
        {
            // A local agent gets a result with a null Version and no messages.
            if(agent.IsLocalServer)
                return new CanConnectResult();

            CanConnectResult connectResult = new CanConnectResult();

            try
            {
                SpSetVersion spSetVersion = SpSetVersionRetriever.GetVersion(connection);

                connectResult.Version = spSetVersion;

                SpSetVersionValidator validator = new SpSetVersionValidator(SpSetVersionController.GetCurentVersion());

                // Any variant not listed in the switch adds no message, so connection proceeds
                // silently.
                SpSetUpdateVariant needUpdateVariant = validator.NeedUpdateSpSet(spSetVersion);

                switch(needUpdateVariant)
                {
                    case SpSetUpdateVariant.SuggestUpdateSpSet:
                        connectResult.AddMessage(AgentConnectionMsgType.SuggestUpdateSpSet);
                        break;

                    case SpSetUpdateVariant.NeedUpdateSpSet:
                        connectResult.AddMessage(AgentConnectionMsgType.NeedUpdateSpSet);
                        break;

                    case SpSetUpdateVariant.NeedUpdateConsole:
                        connectResult.AddMessage(AgentConnectionMsgType.NeedUpdateConsole);
                        break;
                }
            }
            catch (SqlException exc)
            {
                // Error number 2812 is mapped to NeedInstallSpSet; any other SQL error becomes a
                // generic error with the server's text. In both cases Version stays null if
                // GetVersion threw.
                if (exc.Number == 2812)
                    connectResult.AddMessage(
                        AgentConnectionMsgType.NeedInstallSpSet);
                else
                    connectResult.AddSomeError(exc.Message);
            }
            catch (InvalidOperationException exc)
            {
                connectResult.AddSomeError(exc.Message);
            }

            return connectResult;
        }

        public IAgentAdapter CreateAdapter(AgentWrapper agent, SpSetVersion version, SqlConnection connection)
        {
            if (agent.IsLocalServer)
                return new LocalAgentAdapter();

            return CreateRemoteAdapter(version, connection);
        }

        /// <summary>
        /// version must be non-null. For (2, 3, 1), interface 3 gives null and the backward value 1
        /// yields a RemoteAgentAdapter. For (2, 3, 2), both fail and NotSupportedException carries
        /// "2, 3, 2".
        /// </summary>
        private IAgentAdapter CreateRemoteAdapter(SpSetVersion version, SqlConnection connection)
        {
            IAgentAdapter adapter = CreateRemoteAdapter(version.InterfaceVersion, connection);

            if (adapter == null)
                adapter = CreateRemoteAdapter(version.BackInterfaceVersion, connection);

            if (adapter == null)
                throw new NotSupportedException(version.ToString());

            return adapter;
        }

        private IAgentAdapter CreateRemoteAdapter(int interfaceVersion, SqlConnection connection)
        {
            // Only interface version 1 is known; every other number returns null so the caller can
            // try the backward value.
            switch (interfaceVersion)
            {
                case 1:
                    return new RemoteAgentAdapter(connection);
            }

            return null;
        }

        private bool IsSupportedInterface(int interfaceVersion)
        {
            switch (interfaceVersion)
            {
                case 1:
                    return true;
            }

            return false;
        }

        private bool IsSupportedInterface(SpSetVersion version)
        {
            if (IsSupportedInterface(version.Version))
                return true;

            if (IsSupportedInterface(version.BackInterfaceVersion))
                return true;

            return false;
        }
    }

    public class SpSetVersionController
    {
        /// <summary>
        /// Public static and mutable; with these values GetCurentVersion reports (2, 1, 1).
        /// </summary>
        public static int Version = 2;
        public static int CurrentInterfaceVersion = 1;
        public static int BackwardInterfaceVersion = 1;

        public static SpSetVersion GetCurentVersion()
        {
            return new SpSetVersion(Version, CurrentInterfaceVersion, BackwardInterfaceVersion);
        }
    }

    public class SpSetVersion
    {
        public readonly int Version;
        public readonly int InterfaceVersion;
        public readonly int BackInterfaceVersion;

        public SpSetVersion(int version, int interfaceVersion, int backInterfaceVersion)
        {
            Version = version;
            InterfaceVersion = interfaceVersion;
            BackInterfaceVersion = backInterfaceVersion;
        }

        /// <summary>
        /// Field order matches the constructor; this text becomes the NotSupportedException message
        /// in CreateRemoteAdapter.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}",
                Version, InterfaceVersion, BackInterfaceVersion);
        }
    }
}
