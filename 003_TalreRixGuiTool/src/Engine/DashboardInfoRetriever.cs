/*
 * Polls the agent for which dashboard parts changed since the last reset and merges them with the
 * parts the caller asks for. It then fetches only the parts that belong to the shown tab and the
 * selected object. Every fetch follows one path: get the executor, call the agent, store the
 * result in DashboardCache, then pass the result to the GUI updater, errors included. Afterwards
 * it clears the fetched flags on the agent, leaving Tree and Banners set, and returns the agent's
 * own flags.
 */
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.UserControls.MA.Dashboard;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Asks the selected server's agent for the dashboard's data, keeps it in the cache and hands
    /// it to the GUI. Runs off the GUI thread.
    /// </summary>
    class DashboardInfoRetriever
    {
        private readonly IDashboardGuiUpdater _Updater;
        private readonly DashboardCache _Cache;

        public DashboardInfoRetriever(IDashboardGuiUpdater updater, DashboardCache cache)
        {
            _Updater = updater;
            _Cache = cache;
        }

        /// <summary>
        /// Fetches the parts of the tab that the agent reports changed, and those asked for in
        /// state; answers what changed, so the caller can refresh the tree and banners too.
        /// </summary>
        public EGuiState GetDashboardInfo(InstanceAndDb obj, DashboardTab tab, EGuiState state)
        {
            var executor = obj.GetExecutor();
            // Without an executor nothing is fetched and None is returned.
            if (executor == null) return EGuiState.None;
            var agent = obj.Instance.Agent;
            ServiceQueryResult<EGuiState> changed;
            try
            {
                changed = executor.GetGuiState(agent.SessionId);
            }
            catch (System.Net.WebException)
            {
                // The agent stopped under the poll (a thread-pool thread): nothing has changed.
                return EGuiState.None;
            }
            // An error reply is treated as no change, and no flags are reset.
            if (!string.IsNullOrEmpty(changed.Error)) return EGuiState.None;

            // Example: the agent reports History and the caller asks for ScheduledTasks on the
            // Backup tab with a server selected; the summary, the schedules and the backup history
            // are fetched.
            EGuiState parts = changed.Value | state;
            // The summary is refreshed whenever history or errors changed, on any tab.
            if ((parts & (EGuiState.History | EGuiState.Errors)) != 0)
                GetSummary(obj);
            // On the Backup tab, schedules are fetched only for a server, while history and errors
            // are fetched for a server or a database; other tabs get restore schedules for a
            // server and restore history for a database.
            if (tab == DashboardTab.Backup)
            {
                if (obj.Type == SelectedObjectType.SqlServer && (parts & EGuiState.ScheduledTasks) != 0)
                    GetScheduledBackupTasks(obj);
                if ((parts & EGuiState.History) != 0)
                    GetBackupHistory(obj, _Updater.GetDateRangeForBackupHistory());
                if ((parts & EGuiState.Errors) != 0)
                    GetErrors(obj, _Updater.GetDateRangeForErrors());
            }
            else if (obj.Type == SelectedObjectType.SqlServer)
            {
                if ((parts & EGuiState.ScheduledRestoringTasks) != 0)
                    GetScheduledRestoreTasks(obj);
            }
            else if ((parts & EGuiState.RestoreHistory) != 0)
                GetRestoreHistory(obj, _Updater.GetRequestDetails());

            // Tree and Banners stay set for the caller to act on; in the example above, History
            // and ScheduledTasks are reset.
            executor.ResetGuiState(agent.SessionId, parts & ~(EGuiState.Tree | EGuiState.Banners));
            // Returns only the agent's flags, not the parts the caller added through state.
            return changed.Value;
        }

        public void GetSummary(InstanceAndDb obj)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetSummaryInfo(ServerName(obj), DatabaseName(obj));
            _Cache.UpdateSummary(obj, result);
            _Updater.UpdateSummary(obj, result);
        }

        public void GetScheduledBackupTasks(InstanceAndDb obj)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetSchedules(ServerName(obj));
            // The instance keeps the schedule list only on success; the cache and the GUI get the
            // result either way.
            if (string.IsNullOrEmpty(result.Error))
                obj.Instance.ScheduledBackupTasks = result.Value;
            _Cache.UpdateScheduledBackupTasks(obj, result);
            _Updater.UpdateScheduledBackupTasks(obj, result);
        }

        public void GetBackupHistory(InstanceAndDb obj, HistoryRange range)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetRevisionHistory(ServerName(obj), DatabaseName(obj), range);
            _Cache.UpdateHistory(obj, result);
            _Updater.UpdateBackupHistory(obj, result);
        }

        public void GetErrors(InstanceAndDb obj, HistoryRange range)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetErrors(ServerName(obj), DatabaseName(obj), range);
            _Cache.UpdateErrors(obj, result);
            _Updater.UpdateErrors(obj, result);
        }

        public void GetScheduledRestoreTasks(InstanceAndDb obj)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetScheduledRestoreTasks(ServerName(obj));
            // Also requires a non-null value, since the tasks are read from it.
            if (string.IsNullOrEmpty(result.Error) && result.Value != null)
                obj.Instance.ScheduledRestoringTasks = result.Value.Tasks;
            _Cache.UpdateScheduledRestoreTasks(obj, result);
            _Updater.UpdateScheduledRestoringTasks(obj, result);
        }

        public void GetRestoreHistory(InstanceAndDb obj, RestoreHistoryRequestDetails details)
        {
            var executor = obj.GetExecutor();
            if (executor == null) return;
            var result = executor.GetRestoreHistory(ServerName(obj), DatabaseName(obj), details.DateRange, details.BackupTypes, details.OnlyFail);
            _Cache.UpdateRestoreHistory(obj, result);
            _Updater.UpdateRestoreHistory(obj, result);
        }

        private static string ServerName(InstanceAndDb obj)
        {
            return obj.Instance.SqlServerInfo.Name;
        }

        private static string DatabaseName(InstanceAndDb obj)
        {
            // With a server selected there is no Db, so an empty name is sent.
            return obj.Db != null ? obj.Db.Name : string.Empty;
        }
    }
}
