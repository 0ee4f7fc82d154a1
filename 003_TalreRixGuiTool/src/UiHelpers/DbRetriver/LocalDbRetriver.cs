/*
 * Lists the databases on a SQL Server instance with their properties, connecting to master with
 * the given login. The two-argument overload passes empty login and password. It returns empty
 * text on success and a friendly message on SQL errors, except that errors flagged for a report
 * are rethrown.
 */
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL;
using System.Data.SqlClient;
using TalreRix.RepositoryBLL.Utils;

namespace TalreRix.GuiTool.UiHelpers.DbRetriver
{
    /// <summary>
    /// Queries target DB using local DB connection
    /// </summary>
    internal class LocalDbRetriver : IDbRetriver
    {
        #region IDbRetriver Members

        public string  GetDatabases(string instance, out List<LiveDbProperties> databases)
        {
            return GetDatabases(instance, string.Empty, string.Empty, out databases);
        }

        public string GetDatabases(string instance, string login, string password, out List<LiveDbProperties> databases)
        {
            try
            {
                // Connects to the master database of the given instance with the supplied
                // credentials.
                using (SqlAdapter sqlAdapter = new SqlAdapter(instance,
                    "master", login, password))
                {
                    sqlAdapter.Open();
                    databases = sqlAdapter.GetDbListWithProperties();
                    return string.Empty;
                }
            }
            catch (SqlException sqlEx)
            {
                // On a reported SQL failure the caller gets an empty list together with the
                // message.
                databases = new List<LiveDbProperties>();
                var result = ExceptionProcessing.GetFriendlyMessage(sqlEx);
                if (result.NeedSendReport)
                {
                    // Rethrows the original exception for errors that need a report.
                    throw;
                }
                return  result.Message;
            }
        }

        #endregion



        
    }
}
