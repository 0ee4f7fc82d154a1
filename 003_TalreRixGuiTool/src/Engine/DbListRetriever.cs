/*
 * Builds the list of databases shown for one SQL Server instance by merging two sources: the
 * database settings the agent holds for that server and the databases actually present on the
 * server. GetDatabasesForInstance asks the agent first and stops with the agent's error if there
 * is one. Only then does GetDatabases connect to the server itself. Each live database is paired
 * with the agent entry of the same name, compared ignoring case, and agent entries with no live
 * match are added with no live properties. The result is sorted by name, and SQL errors come back
 * as an empty list carrying an error text rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Engine
{
    public class DbListRetriever
    {
        public DatabaseItemList GetDatabasesForInstance(Form form, SqlServerItem serverItem)
        {
            ServiceQueryResult<DatabaseItemInfo[]> dbsInAgent = serverItem.Agent.QueryExecutor.GetDatabasesForSqlServer(serverItem.SqlServerInfo.Id);
            if (!string.IsNullOrEmpty(dbsInAgent.Error))
            {
                return new DatabaseItemList(dbsInAgent.Error);
            }

            return GetDatabases(form, serverItem, dbsInAgent);
        }

        private DatabaseItemList GetDatabases(Form form, SqlServerItem sqlServerItem, ServiceQueryResult<DatabaseItemInfo[]> dbsInAgent)
        {
            // get list of real dbs
            var dbListOnSqlServer = new List<LiveDbProperties>();
            try
            {
                var connectionString = sqlServerItem.SqlServerInfo.GetConnectionString();
                using (var sqlAdapter = new SqlAdapter(connectionString))
                {
                    sqlAdapter.Open();
                    dbListOnSqlServer = sqlAdapter.GetDbListWithProperties();
                }
            }
            catch (SqlException e)
            {
                var ex = e;
                var mes = ExceptionProcessing.GetFriendlyMessage(ex);
                if (mes.NeedSendReport)
                {
                    // Only errors that the friendly-message helper marks for reporting are shown
                    // to the user, through the form's GUI invoker; in every case the friendly text
                    // becomes the list's error.
                    ThreadGuiWorker.Invoke(form, () => MsgBox.ShowException(form, string.Empty, ex));
                }

                return new DatabaseItemList(mes.Message);
            }

            var items = new DatabaseItemList(string.Empty);
            if (dbListOnSqlServer != null)
            {
                foreach (var db in dbListOnSqlServer)
                {
                    var oRealDb = db;
                    var dbWithSettings = dbsInAgent.Value.FirstOrDefault(x => string.Compare(x.GetName(), oRealDb.Name, true) == 0);
                    items.Add(new DatabaseItem(oRealDb, dbWithSettings));
                }

                // check dbs with settings that are absent in the real sql server
                foreach (var settings in dbsInAgent.Value)
                {
                    var oAgentDb = settings;
                    var real = dbListOnSqlServer.FirstOrDefault(x => string.Compare(x.Name, oAgentDb.GetName(), true) == 0);
                    if (real == null)
                    {
                        // real is always null here, so these items carry only the agent's
                        // settings.
                        items.Add(new DatabaseItem(real, oAgentDb));
                    }
                }

                // The sort covers both kinds of item, so agent-only entries end up among the live
                // ones by name.
                items.Sort(CompareDatabaseItem);
            }

            return items;
        }

        private int CompareDatabaseItem(DatabaseItem item1, DatabaseItem item2)
        {
            return item1.Name.CompareTo(item2.Name);
        }
    }
}
