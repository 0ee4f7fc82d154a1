/*
 * Keeps the latest dashboard query results for each SQL Server instance and each database, one
 * dictionary per kind of result. Every Update and Get method first builds the same string key from
 * the selected object with GetKey. Update methods overwrite whatever was stored, and Get methods
 * return the stored result or null. Remove(SqlServerItem) clears a server's entries and those of
 * its databases from all six dictionaries. Each dictionary is used as its own lock object, so a
 * call on one kind of result never waits on another kind.
 */
using System;
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DashboardCache
    {
        /// <summary>
        /// Keys are either "Instance" or "Instance.Db" as built by GetKey; the other five
        /// dictionaries use the same key scheme.
        /// </summary>
        private readonly Dictionary<string, ServiceQueryResult<SummaryInfo>> DictSummary;
        private readonly Dictionary<string, ServiceQueryResult<TransRevisionInfo[]>> DictHistory;
        private readonly Dictionary<string, ServiceQueryResult<ErrorItem[]>> DictErrors;
        private readonly Dictionary<string, ServiceQueryResult<ScheduleGroup[]>> DictSchedules;
        private readonly Dictionary<string, ServiceQueryResult<RestoreSummarySectionContent>> DictScheduledRestoreTasks;
        private readonly Dictionary<string, ServiceQueryResult<RestoredRevision[]>> DictScheduledRestoreHistory; 

        public DashboardCache()
        {
            DictErrors = new Dictionary<string, ServiceQueryResult<ErrorItem[]>>();
            DictHistory = new Dictionary<string, ServiceQueryResult<TransRevisionInfo[]>>();
            DictSchedules = new Dictionary<string, ServiceQueryResult<ScheduleGroup[]>>();
            DictSummary = new Dictionary<string, ServiceQueryResult<SummaryInfo>>();
            DictScheduledRestoreTasks = new Dictionary<string, ServiceQueryResult<RestoreSummarySectionContent>>();
            DictScheduledRestoreHistory = new Dictionary<string, ServiceQueryResult<RestoredRevision[]>>();
        }

        /// <summary>
        /// Gives "InstanceName.DbName" for a database and "InstanceName" for a server; for example
        /// database Sales on instance SRV\SQL gives "SRV\SQL.Sales". It returns an empty string
        /// when any needed part is null or the type is neither case, and the Update methods never
        /// store under that empty key.
        /// </summary>
        private string GetKey(InstanceAndDb obj)
        {
            switch (obj.Type)
            {
                case SelectedObjectType.Database:
                    return (obj.Instance != null && obj.Instance.SqlServerInfo != null && obj.Db != null)
                        ? String.Format("{0}.{1}", obj.Instance.SqlServerInfo.InstanceName, obj.Db.Name)
                        : String.Empty;
                case SelectedObjectType.SqlServer:
                    return (obj.Instance != null && obj.Instance.SqlServerInfo != null)
                        ? obj.Instance.SqlServerInfo.InstanceName
                        : String.Empty;
            }
            return String.Empty;
        }

        public void UpdateSummary(InstanceAndDb instanceAndDb, ServiceQueryResult<SummaryInfo> result)
        {
            string key = GetKey(instanceAndDb);
            // A null result leaves the previously stored entry in place, so the last non-null
            // result stays available to the Get methods.
            if (result == null || string.IsNullOrEmpty(key)) return;
            // Writes lock each dictionary, and the Get methods read under the same lock.
            lock (DictSummary)
            {
                // The later result always replaces the earlier one for the same key.
                if (DictSummary.ContainsKey(key)) DictSummary[key] = result;
                else DictSummary.Add(key, result);
            }
        }

        public void UpdateHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<TransRevisionInfo[]> result)
        {
            string key = GetKey(instanceAndDb);
            if (result == null || string.IsNullOrEmpty(key)) return;
            lock (DictHistory)
            {
                if (DictHistory.ContainsKey(key)) DictHistory[key] = result;
                else DictHistory.Add(key, result);
            }
        }

        public void UpdateErrors(InstanceAndDb instanceAndDb, ServiceQueryResult<ErrorItem[]> result)
        {
            string key = GetKey(instanceAndDb);
            if (result == null || string.IsNullOrEmpty(key)) return;
            lock (DictErrors)
            {
                if (DictErrors.ContainsKey(key)) DictErrors[key] = result;
                else DictErrors.Add(key, result);
            }
        }

        public void UpdateScheduledBackupTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<ScheduleGroup[]> result)
        {
            string key = GetKey(instanceAndDb);
            if (result == null || string.IsNullOrEmpty(key)) return;
            lock (DictSchedules)
            {
                if (DictSchedules.ContainsKey(key)) DictSchedules[key] = result;
                else DictSchedules.Add(key, result);
            }
        }
       
        public void UpdateScheduledRestoreTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoreSummarySectionContent> result)
        {
            string key = GetKey(instanceAndDb);
            if (result == null || string.IsNullOrEmpty(key)) return;
            lock (DictScheduledRestoreTasks)
            {
                if (DictScheduledRestoreTasks.ContainsKey(key)) DictScheduledRestoreTasks[key] = result;
                else DictScheduledRestoreTasks.Add(key, result);
            }
        }

        /// <summary>
        /// Drops what is kept for the server and its databases (its registration was deleted): a
        /// server registered again under its name is a new one.
        /// </summary>
        public void Remove(SqlServerItem server)
        {
            // Only the instance name is used, and the Remove helper matches database keys by their
            // prefix; server.SqlServerInfo must not be null here.
            string key = server.SqlServerInfo.InstanceName;
            Remove(DictSummary, key);
            Remove(DictHistory, key);
            Remove(DictErrors, key);
            Remove(DictSchedules, key);
            Remove(DictScheduledRestoreTasks, key);
            Remove(DictScheduledRestoreHistory, key);
        }

        /// <summary>
        /// The keys are copied into a list first, because removing entries while enumerating
        /// Dictionary.Keys throws InvalidOperationException. With key "SRV", the entries "SRV" and
        /// "SRV.Sales" are removed but "SRV2" is kept, since the dot is required after the prefix.
        /// </summary>
        private static void Remove<T>(Dictionary<string, T> dict, string key)
        {
            lock (dict)
                foreach (var k in new List<string>(dict.Keys))
                    if (k == key || k.StartsWith(key + "."))
                        dict.Remove(k);
        }

        public ServiceQueryResult<SummaryInfo> GetSummary(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            // Returns null both when nothing was stored yet and when GetKey gave an empty key.
            lock (DictSummary) { return DictSummary.ContainsKey(key) ? DictSummary[key] : null; }
        }

        public ServiceQueryResult<TransRevisionInfo[]> GetBackupHistory(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            lock (DictHistory) { return DictHistory.ContainsKey(key) ? DictHistory[key] : null; }
        }

        public ServiceQueryResult<ErrorItem[]> GetErrors(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            lock (DictErrors) { return DictErrors.ContainsKey(key) ? DictErrors[key] : null; }
        }

        public ServiceQueryResult<ScheduleGroup[]> GetScheduledBackupTasks(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            lock (DictSchedules) { return DictSchedules.ContainsKey(key) ? DictSchedules[key] : null; }
        }

        public ServiceQueryResult<RestoreSummarySectionContent> GetScheduledRestoreTasks(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            lock (DictScheduledRestoreTasks) { return DictScheduledRestoreTasks.ContainsKey(key) ? DictScheduledRestoreTasks[key] : null; }
        }

        /// <summary>
        /// Follows the same pattern as the other Update methods: a null result or an empty key
        /// stores nothing.
        /// </summary>
        public void UpdateRestoreHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoredRevision[]> result)
        {
            string key = GetKey(instanceAndDb);
            if (result == null || string.IsNullOrEmpty(key)) return;
            lock (DictScheduledRestoreHistory)
            {
                if (DictScheduledRestoreHistory.ContainsKey(key)) DictScheduledRestoreHistory[key] = result;
                else DictScheduledRestoreHistory.Add(key, result);
            }
        }

        public ServiceQueryResult<RestoredRevision[]> GetRestoreHistory(InstanceAndDb instanceAndDb)
        {
            string key = GetKey(instanceAndDb);
            lock (DictScheduledRestoreHistory) { return DictScheduledRestoreHistory.ContainsKey(key) ? DictScheduledRestoreHistory[key] : null; }
        }
    }
}
