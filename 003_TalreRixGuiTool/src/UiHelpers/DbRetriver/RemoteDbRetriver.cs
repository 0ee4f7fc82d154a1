/*
 * Lists the databases on a SQL Server instance with their properties, returning empty text on
 * success and a friendly message on SQL errors. It normalizes the instance name and builds a
 * master connection string from ConnectionSettings, using its own authentication when the login is
 * empty. SQL errors flagged for a report are rethrown. The class also keeps SqlServerItem entries,
 * given as a list or a single server, which GetSelectedServer searches by name.
 */
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL;
using System.Data.SqlClient;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.UiHelpers.DbRetriver
{
    /// <summary>
    /// Queries target DB using remote DB connection
    /// </summary>
    internal class RemoteDbRetriver : IDbRetriver
    {
        /// <summary>
        /// May be null when the list constructor receives null; GetSelectedServer then returns
        /// null.
        /// </summary>
        private List<SqlServerItem> _Servers;

        public RemoteDbRetriver(List<SqlServerItem> servers)
        {
            _Servers = servers;
        }

        /// <summary>
        /// searching for agent with matching SQL instance
        /// </summary>
        /// <param name="instance">target SQL instance name</param>
        /// <returns>matching agent wrapper</returns>
        private SqlServerItem GetSelectedServer(string instance)
        {
            if(_Servers == null)
            {
                return null;
            }
            foreach (var item in _Servers)
            {
                // Case-insensitive comparison of names, so HOST\SQL matches host\sql; the first
                // match is returned.
                if(string.Compare(item.SqlServerInfo.Name,instance,true)==0)
                {
                    return item;
                }
            }
            return null;
        }

        public RemoteDbRetriver(SqlServerItem server)
        {
            _Servers = new List<SqlServerItem>();
            _Servers.Add(server);
        }
        #region IDbRetriver Members

        public string GetDatabases(string instance, out List<LiveDbProperties> databases)
        {
            return GetDatabases(instance, string.Empty, string.Empty, out databases);
        }

        public string GetDatabases(string instance, string login, string password, out List<LiveDbProperties> databases)
        {
            // The instance name is normalized before it goes into the connection settings.
            instance = InstanceNameWorker.GetProccessedLongInstanceName(instance);
            try
            {
                ConnectionSettings connSettings = new ConnectionSettings();
                connSettings.Instance = instance;
                connSettings.Login = login;
                connSettings.Password = password;
                // An empty or null login selects own authentication, which is what the
                // two-argument overload gets.
                connSettings.OwnAuth = string.IsNullOrEmpty(login) ? true : false;

                // The connection string targets the master database.
                string cs = connSettings.GetSqlConnectionString("master");

                using (SqlAdapter sqlAdapter = new SqlAdapter(cs))
                {
                    sqlAdapter.Open();
                    databases = sqlAdapter.GetDbListWithProperties();
                    return string.Empty;
                }
            }
            catch (SqlException sqlEx)
            {
                // SQL failures follow the same rule as LocalDbRetriver: an empty list and a
                // friendly message, or a rethrow when a report is needed.
                databases = new List<LiveDbProperties>();
                var result = ExceptionProcessing.GetFriendlyMessage(sqlEx);
                if (result.NeedSendReport)
                {
                    throw;
                }
                return result.Message;
            }
        }

        #endregion
    }
}
