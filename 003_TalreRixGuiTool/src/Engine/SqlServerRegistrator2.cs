/*
 * Takes a SQL Server instance through the steps needed to register it with an agent. It opens a
 * SqlConnection, checks the server version, reads the state of the stored procedure set, connects
 * to the agent, checks the agent's sysadmin rights and adds the server through the agent.
 * ConnectAndValidate fills SpSetInfo and ConnectionResult, whose messages tell the caller which
 * step the user must take next. The public follow-up methods do that step and then run validation
 * and registration again. Failures are caught and kept in ResultException rather than thrown, so
 * callers read Successful, WasRegistered and ConnectionResult after each call.
 */
using System;
using System.Net;
using TalreRix.SharedLocalBLL;
using System.Data.SqlClient;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.SqlServerInteroperating;
using Ionic.Zip;

namespace TalreRix.GuiTool.Engine
{
    internal class SqlServerRegistrator2 : IDisposable, ISqlServerRegistrator
    {
        public enum OperationType
        {
            /// <summary>
            /// Проверка имени, Подключение к SqlServer
            /// </summary>
            ConnectionValidation,
            /// <summary>
            /// Установка StoredProc в SqlServer
            /// </summary>
            StoredProcInstallation,
            /// <summary>
            /// Соединение с Агентом
            /// </summary>
            AgentCommunicate,
            /// <summary>
            /// Регистрация
            /// </summary>
            SqlServerRegistration,
            /// <summary>
            /// Запуск сервиса
            /// </summary>
            StartService,
            /// <summary>
            /// Удаление установленных SP
            /// </summary>
            UnistallStoredProc
        }

        /// <summary>
        /// An operation can report an expected failure by returning an exception; TryOperation also
        /// turns a thrown exception into a return value, so both paths look the same to the caller.
        /// </summary>
        delegate Exception OperationDel();

        public event EventHandler SqlServerWasAdded;

        /// <summary>
        /// Set by OnFail and reset to null only at the start of ConnectAndValidateAndRegister.
        /// </summary>
        public Exception ResultException { get; private set; }
        public bool Successful { get { return ResultException == null; } }
        public bool WasRegistered { get; private set; }
        public SpSetProperties SpSetInfo { get; private set; }
        public AgentWrapper AgentWrapper { get; private set; }
        public AgentConnectionResult ConnectionResult { get; private set; }
        public SqlServerInfo SqlServerInfo { get; private set; }
        public bool AgentHasSaPermissions { get; private set; }
        public bool NeedCreateSqlLoginForServiceUser { get; private set; }
        /// <summary>
        /// Set by DetectHasSchedules after a successful agent connection, from whether the agent
        /// returned any schedule groups.
        /// </summary>
        public bool HasSchedules { get; set; }

        /// <summary>
        /// Replaced on every ConnectAndValidate call; procedure install, uninstall, login grants
        /// and agent start all use the current one.
        /// </summary>
        private SqlConnection Connection;
        private readonly AgentListStore _AgentStore;
        public SqlServerRegistrator2(AgentListStore agentStore)
        {
            // Starts as true, so a permission check that is skipped counts as having the rights.
            AgentHasSaPermissions = true;
            _AgentStore = agentStore;
        }

        /// <summary>
        /// Registration happens only if validation succeeds, the agent has sysadmin rights, the
        /// server can be connected to, and no procedure set update is being offered. When
        /// proposeUpdateSpSet is true and the server suggests an update, it stops early so the
        /// caller can offer that update first. In each stop the reason is in ResultException or
        /// ConnectionResult.
        /// </summary>
        public void ConnectAndValidateAndRegister(
            SqlServerInfo info, bool proposeUpdateSpSet, bool checkAgentPermissions)
        {
            ResultException = null;
            
            var ex = TryOperation(() => ConnectAndValidate(info));
            if (ex != null)
            {
                OnFail(ex);
                return;
            }

            if (!DetectHasAgentSAPermissions(checkAgentPermissions)) return;

            // MsgType is a set of flags, so the suggestion is tested with a bitwise AND.
            if (proposeUpdateSpSet && (ConnectionResult.MsgType & AgentConnectionMsgType.SuggestUpdateSpSet) != 0) return;
            if (!ConnectionResult.CanConnect) return;

            RegisterSqlServer();
        }

        public Exception RegisterSqlServer()
        {
            var ex = TryOperation(() => _RegisterSqlServer());
            if (ex != null)
            {
                OnFail(ex);
            }
            return ex;
        }

        /// <summary>
        /// Needs an earlier ConnectAndValidate so that SpSetInfo and Connection are set. Installing
        /// requires sysadmin rights for the console's own login. After a successful install, the
        /// whole chain runs again on the stored SqlServerInfo.
        /// </summary>
        public void InstallOrUpdateSpSetAndRegister(bool update)
        {
            if ((SpSetInfo.NeedToInstallSpSet || update)
                && (SpSetInfo != null && !SpSetInfo.HasSaPermission))
            {
                OnFail(new Exception("You don't have sysadmin permissions."));
                return;
            }

            if (SpSetInfo.NeedToInstallSpSet || update)
            {
                OperationDel del = () =>
                {
                    var spInst = new TalreRix.GuiTool.SqlServerInteroperating.SpSetInstaller(Connection);
                    spInst.InstallStoredProcedures();
                    return null;
                };

                var ex = TryOperation(del);
                if (ex != null)
                {
                    OnFail(ex);
                    return;
                }
            }

            // Running validation again reads the newly installed procedure set version before
            // registration is tried.
            ConnectAndValidateAndRegister(SqlServerInfo, true, true);
        }

        public void StartAgentAndRegister(bool startAgent, bool checkAgentPermissions)
        {
            if (startAgent)
            {
                var ex = TryOperation(() => StartAgentService());
                if (ex != null)
                {
                    OnFail(ex);
                    return;
                }
                // StartAgentService reports a failed start by replacing ConnectionResult with an
                // error message and not by an exception, so this check is how a failed start is
                // detected.
                if (!string.IsNullOrEmpty(ConnectionResult.ErrorMessage))
                {
                    return;
                }
            }

            // While the agent reports that it is under maintenance, validation is retried every
            // 500 ms. The loop ends only when that flag clears or validation returns or throws an
            // exception.
            while (true)
            {
                var ex = TryOperation(() => ConnectAndValidate(SqlServerInfo));
                if (ex != null)
                {
                    OnFail(ex);
                    return;
                }
                if ((ConnectionResult.MsgType & AgentConnectionMsgType.OnMaintanance) == 0) break;
                System.Threading.Thread.Sleep(500);
            }

            if (!DetectHasAgentSAPermissions(checkAgentPermissions)) return;

            // Unlike ConnectAndValidateAndRegister, this path does not stop on a suggested
            // procedure set update.
            if (ConnectionResult.CanConnect)
            {
                var ex = TryOperation(() => _RegisterSqlServer());
                if (ex != null)
                {
                    OnFail(ex);
                }
            }
        }

        /// <summary>
        /// Uses the connection opened by the last ConnectAndValidate call.
        /// </summary>
        public void DeleteStoredProc()
        {
            var ex = TryOperation(() =>
                                  {
                                      var spInst = new TalreRix.GuiTool.SqlServerInteroperating.SpSetInstaller(Connection);
                                      spInst.UnistallStoredProcedures();
                                      return null;
                                  });
            if (ex != null)
            {
                OnFail(ex);
            }
        }

        /// <summary>
        /// Asks the agent for its service account name, then works over the console's own
        /// connection. It either creates a sysadmin login for that account, when the permission
        /// check saw a failed login, or grants sysadmin rights to the existing login. The whole
        /// chain then runs again with the permission check.
        /// </summary>
        public void GrantSaPermissionAndRegister(SqlServerInfo info, bool proposeUpdateSpSet)
        {
            try
            {
                var serviceUserName = AgentWrapper.QueryExecutor.GetAgentServiceUserName(SqlServerInfo.Name);
                if (!string.IsNullOrEmpty(serviceUserName.Error))
                {
                    OnFail(new Exception(serviceUserName.Error));
                    return;
                }

                var sqlAdapter = new TalreRix.SharedLocalBLL.SqlAdapter(Connection);
                if (NeedCreateSqlLoginForServiceUser)
                {
                    sqlAdapter.CreateSA_WinUser(serviceUserName.Value);
                    // The flag is cleared so that a later call grants rights instead of creating
                    // the login again.
                    NeedCreateSqlLoginForServiceUser = false;
                }
                else
                {
                    sqlAdapter.GrantSA_Privs(serviceUserName.Value);

                }
            }
            catch (Exception ex)
            {
                OnFail(ex);
                return;
            }
            ConnectAndValidateAndRegister(info, proposeUpdateSpSet, true);
        }

        public void Dispose()
        {
            if(Connection != null) Connection.Dispose();
        }

        private void OnFail(Exception ex)
        {
            this.ResultException = ex;
        }

        private Exception TryOperation(OperationDel del)
        {
            try
            {
                return del();
            }
            catch (Exception exc)
            {
                return exc;
            }
        }

        /// <summary>
        /// Returns null even when the user has to act; what they must do is added to
        /// ConnectionResult as messages. A returned exception means an unsupported version or a
        /// failed agent connection. A failure to open the connection is thrown and caught by
        /// TryOperation.
        /// </summary>
        private Exception ConnectAndValidate(SqlServerInfo info)
        {
            // Every call opens a new SqlConnection and disposes the previous one; the last one is
            // closed by Dispose.
            this.SqlServerInfo = info;

            string connectionString = ConnectionStringBuilder.GetConnectionString(info);
            if (this.Connection != null) this.Connection.Dispose();
            this.Connection = new SqlConnection(connectionString);
            this.Connection.Open();

            // The version is checked before anything reads the procedure set.
            if (!ValidateSqlServerVersion())
            {
                return new TalreRix.RepositoryBLL.Utils.KnownException(
                    string.Format("{0} does not support SQL Server 2000 and earlier versions.", AppInfo.NameForEnvironment));
            }
            
            int pos = SqlServerInfo.Name.LastIndexOf(',');
            if(pos > 0)
            {
                using(var cmd = Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT @@servername";
                    string postfix = SqlServerInfo.Name.Substring(pos);
                    SqlServerInfo.Name = Convert.ToString(cmd.ExecuteScalar()) + postfix;
                }
            }
            
            this.SpSetInfo = global::TalreRix.GuiTool.SqlServerInteroperating.SpSetInfoRetriever.GetProperties(this.SqlServerInfo, Connection);
            this.ConnectionResult = new AgentConnectionResult();

            // Only remote servers need the procedure set installed and current; for a local server
            // these checks are skipped.
            if (!this.SpSetInfo.IsLocalServer)
            {
                if (!this.SpSetInfo.SpSetInstalled)
                {
                    this.ConnectionResult.AddMessage(AgentConnectionMsgType.NeedInstallSpSet);
                    return null;
                }
                switch (this.SpSetInfo.HowToUpdateSpSet)
                {
                    // A suggested update does not stop validation: the agent connection is still
                    // tried, and ConnectToAgent carries this message over into its result.
                    case SpSetUpdateVariant.SuggestUpdateSpSet:
                        this.ConnectionResult.AddMessage(AgentConnectionMsgType.SuggestUpdateSpSet);
                        break;
                    case SpSetUpdateVariant.NeedUpdateSpSet:
                        this.ConnectionResult.AddMessage(AgentConnectionMsgType.NeedUpdateSpSet);
                        return null;
                    case SpSetUpdateVariant.NeedUpdateConsole:
                        this.ConnectionResult.AddMessage(AgentConnectionMsgType.NeedUpdateConsole);
                        return null;
                }
            }
            // A local server without an installed agent service falls through to ConnectToAgent.
            if (this.SpSetInfo.ServiceStatus == ServiceState.NotInstalled)
            {
                if (!this.SpSetInfo.IsLocalServer)
                {
                    this.ConnectionResult.AddMessage(AgentConnectionMsgType.NeedInstallAgent);
                    return null;
                }
            }
            if (this.SpSetInfo.ServiceStatus == ServiceState.NotRunning)
            {
                // A wrapper with port 0 is created so that StartAgentAndRegister has an
                // AgentWrapper to pass to the adapter that starts the service.
                this.AgentWrapper = new AgentWrapper(SqlServerInfo.Name, 0);
                this.AgentWrapper.Status = AgentStatus.Stopped;
                this.ConnectionResult.AddMessage(AgentConnectionMsgType.AgentIsStopped);
                return null;
            }
            return this.ConnectToAgent();
        }

        private bool ValidateSqlServerVersion()
        {
            var sring = "select @@microsoftversion";
            var command = new SqlCommand(sring, Connection);
            int result = (int)command.ExecuteScalar();
            var version = global::TalreRix.SharedLocalBLL.SqlAdapter.GetSqlVersion(result);
            // A major version of 8 is SQL Server 2000, so only 2005 and later pass.
            return version.Major > 8;
        }

        /// <summary>
        /// Needs ConnectionResult and AgentWrapper from a finished validation. It normalizes the
        /// instance name, asks the agent to add the server, stores the returned Id, adds the server
        /// to the wrapper, and only then sets WasRegistered and raises SqlServerWasAdded.
        /// </summary>
        private Exception _RegisterSqlServer()
        {
            WasRegistered = false;
            if (ConnectionResult == null) return new NullReferenceException("ConnectionResult");

            string instanceName = InstanceNameWorker.GetProccessedLongInstanceName(this.SqlServerInfo.Name);
            this.SqlServerInfo.Name = instanceName;
            
            var result = AgentWrapper.QueryExecutor.AddSqlServerInfo(SqlServerInfo);
            if (!string.IsNullOrEmpty(result.Error))
            {
                ConnectionResult.AddSomeError(result.Error);
                return new Exception(result.Error);
            }
            SqlServerInfo.Id = result.Value;
            
            AgentWrapper.AddSqlServer(SqlServerInfo);
            WasRegistered = true;
            if (SqlServerWasAdded != null)
                SqlServerWasAdded(this, EventArgs.Empty);
            return null;
        }

        private Exception ConnectToAgent()
        {
            if (this.SpSetInfo.ConfigSettings == null)
                throw new NullReferenceException("SpSetInfo.ConfigSettings");

            // A remote server is refused when the agent's configuration allows only local
            // connections.
            if (!SpSetInfo.IsLocalServer && SpSetInfo.ConfigSettings.OnlyLocalConnection)
            {
                if (ConnectionResult == null)
                {
                    ConnectionResult = new AgentConnectionResult();
                }
                this.ConnectionResult.AddMessage(AgentConnectionMsgType.RemoteConnectionIsDenied);
                return null;
            }

            this.AgentWrapper = FindAgentAndApplyPort(this.SqlServerInfo, this.SpSetInfo.ConfigSettings.Port);
            
            try
            {
                // AgentConnector.ConnectTo returns a new result object, so flags set earlier, such
                // as SuggestUpdateSpSet, are copied into it.
                var oldConnectionInfo = this.ConnectionResult;
                this.ConnectionResult = AgentConnector.ConnectTo(_AgentStore.ChannelOptionSet, this.AgentWrapper,
                    this.Connection, this.SpSetInfo.ServiceStatus, this.SpSetInfo.StoredProceduresVersion);
                if (oldConnectionInfo.MsgType != 0)
                {
                    this.ConnectionResult.AddMessage(oldConnectionInfo.MsgType);
                }
                DetectHasSchedules();
                return null;
            }
            catch (Exception exception)
            {
                ConnectionResult = new AgentConnectionResult();
                // Network and secure-channel failures become AgentNotAccessible, and other
                // failures keep their message; in both cases the exception is returned so that it
                // ends up in ResultException.
                if (exception is WebException || exception is TalreRix.SharedLocalBLL.SecureChannel.SecureRemotingException)
                {
                    ConnectionResult.AddMessage(AgentConnectionMsgType.AgentNotAccessible);
                }
                else
                {
                    ConnectionResult.AddSomeError(exception.Message);
                }
                return exception;
            }
        }

        /// <summary>
        /// An error from the schedule query replaces ConnectionResult with that error, and
        /// HasSchedules is not changed.
        /// </summary>
        private void DetectHasSchedules()
        {
            if (ConnectionResult.CanConnect && AgentWrapper.CanExecuteQueries())
            {
                var response = AgentWrapper.QueryExecutor.GetSchedules(SqlServerInfo.Name);
                if (!string.IsNullOrEmpty(response.Error))
                {
                    this.ConnectionResult = new AgentConnectionResult(response.Error);
                    return;
                }
                HasSchedules = (response.Value != null && response.Value.Length > 0);
            }
        }

        /// <summary>
        /// Returns true when the check is skipped or ends with an error other than a failed login;
        /// in that case the error replaces ConnectionResult and the caller's CanConnect check
        /// decides what happens next. A "Login failed for user" error means the agent's service
        /// account has no login, so GrantSaPermissionAndRegister will create one.
        /// </summary>
        private bool DetectHasAgentSAPermissions(bool checkAgentPermissions)
        {
            AgentHasSaPermissions = true;
            if (checkAgentPermissions && ConnectionResult.CanConnect && AgentWrapper.CanExecuteQueries())
            {
                var sqlInstanceName = SqlServerInfo.Name;
                var response = AgentWrapper.QueryExecutor.IsServiceHasSaPermission(sqlInstanceName);
                if (!string.IsNullOrEmpty(response.Error))
                {                    
                    if (response.Error.StartsWith("Login failed for user", StringComparison.InvariantCultureIgnoreCase))
                    {
                        AgentHasSaPermissions = false;
                        NeedCreateSqlLoginForServiceUser = true;
                    }
                    else
                    {
                        ConnectionResult = new AgentConnectionResult(response.Error);
                    }
                }
                else
                {
                    AgentHasSaPermissions = response.Value;
                }
            }
            return AgentHasSaPermissions;
        }

        /// <summary>
        /// Drops any ",port" postfix before the host is extracted; for example "HOST\INST,1433" is
        /// cut to "HOST\INST". A wrapper for the same host from the agent store is reused with its
        /// port updated, and otherwise a new one is created. The port comes from the procedure set
        /// configuration, not from the name.
        /// </summary>
        private AgentWrapper FindAgentAndApplyPort(SqlServerInfo sqlServerInfo, int port)
        {
            AgentWrapper agentWrapper;            
            int postfixPos = sqlServerInfo.Name.LastIndexOf(","); // port pos
            string tmp = postfixPos > 0 ? sqlServerInfo.Name.Substring(0, postfixPos) : sqlServerInfo.Name;
            var host = AgentListStore.ExtractHostFromInstanceName(tmp);
            
            if (_AgentStore != null)
            {
                agentWrapper = _AgentStore.FindTheSameAgent(host);
            }
            else agentWrapper = null;

            if (agentWrapper != null)
            {
                agentWrapper.Port = port;
            }
            else agentWrapper = new AgentWrapper(host, port);
            return agentWrapper;
        }

        private Exception StartAgentService()
        {
            var factory = new GuiTool.SqlServerInteroperating.AgentAdapterFactory();
            // The adapter is chosen for the installed procedure set version and starts the agent
            // service through the current connection.
            var agentAdapter = factory.CreateAdapter(AgentWrapper, SpSetInfo.StoredProceduresVersion, Connection);
            var result = agentAdapter.StartService();
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // A failed start is recorded only in ConnectionResult, with the AgentIsStartFailed
                // flag added, and the method returns null.
                ConnectionResult = new AgentConnectionResult(result.ErrorMessage);
                ConnectionResult.AddMessage(AgentConnectionMsgType.AgentIsStartFailed);
                return null;
            }
            return null;
        }
    }
}
