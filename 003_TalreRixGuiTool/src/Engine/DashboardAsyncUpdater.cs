/*
 * Drives the dashboard's background refresh in two ways: a one-shot five-second timer polls the
 * selected agent, and user actions (selection changes, tab switches, explicit Retrieve calls)
 * trigger immediate reloads. Each request first runs a Prepare step on the calling thread. That
 * step either shows a cached result from the DashboardCache it shares with DashboardInfoRetriever,
 * pushes an empty result when the agent has no data, or marks the section as collecting. The
 * actual queries run on thread-pool threads, and their results and banners reach the screen
 * through IDashboardGuiUpdater. Every path through a tick restarts the timer once, either directly
 * or from RefreshDashboardsInfo, so polling goes on until UpdateView disables it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.UserControls.MA.Dashboard;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using Timer=System.Timers.Timer;

namespace TalreRix.GuiTool.Engine
{
	class DashboardAsyncUpdater
	{
		/// <summary>
		/// Holds banners keyed by agent id; RefreshBannerBody replaces one agent's entry and then
		/// shows whatever GetAllBanners returns for all agents.
		/// </summary>
		private readonly BannerAccumulator _BannerAccumulator;
		private const int THREAD_WAIT_TIMEOUT = 120000; //120 sec

		private readonly IDashboardGuiUpdater _DashboardUpdater;
		private readonly DashboardInfoRetriever _InfoRetriever;
		/// <summary>
		/// Shared with _InfoRetriever, which is handed this same instance in the constructor; the
		/// Prepare methods read it to show results without a round trip, and ForgetServer removes
		/// entries from it.
		/// </summary>
		private readonly DashboardCache _Cache = new DashboardCache();		
		public readonly DashboardModel Model;

		private readonly AppEnvironment Env;
		private readonly MainArea View;
		private readonly MenuItemsController _MenuItemsController;

		/// <summary>
		/// One-shot because AutoReset is false, so each elapsed run must lead to another Start call
		/// or polling stops.
		/// </summary>
		public Timer timerSummaryUpdate;
		/// <summary>
		/// MinValue makes the first tick count as a forced attempt, since its distance to now is
		/// far over a minute.
		/// </summary>
		private DateTime _LastTimeForceConnection = DateTime.MinValue;

		public DashboardAsyncUpdater(IDashboardGuiUpdater guiUpdater, DashboardModel model, BannerAccumulator bannerAccumulator, AppEnvironment env)
		{
			_DashboardUpdater = guiUpdater;
			Model = model;
			View = env.P.MA;
			Env = env;
			_MenuItemsController = env._MenuItemsController;
			_InfoRetriever = new DashboardInfoRetriever(guiUpdater, _Cache);
			_BannerAccumulator = bannerAccumulator;

			timerSummaryUpdate = new Timer(5000); //5 seconds
			timerSummaryUpdate.AutoReset = false;
			timerSummaryUpdate.Elapsed += new System.Timers.ElapsedEventHandler(timerSummaryUpdate_Elapsed);

			// A tab switch reloads only the sections that belong to the newly selected tab; see
			// UpdateSelectedTab.
			View.Dashboard.tabsBackup_or_Restore.SelectedIndexChanged += (sender, e) => UpdateSelectedTab();
		}

		/// <summary>
		/// The state flags name which sections to reload, and force adds the summary. The timer
		/// passes EGuiState.None with force false, so on a tick no section is prepared and only the
		/// background GetDashboardInfo poll runs. The timer is restarted once on every path: on the
		/// early return, in the worker's finally, or in the else branch.
		/// </summary>
		private void RefreshDashboardsInfo(EGuiState state, bool force)
		{
			InstanceAndDb selectedObject = Model.SelectedObj;
			DashboardTab tab = Model.SelectedTab;
			// There is nothing to poll for the 'All' selection or for a selection without an
			// instance, so the timer is simply rearmed.
			if (selectedObject.Type == SelectedObjectType.All || selectedObject.Instance == null)
			{
				timerSummaryUpdate.Start();
				return;
			}
			if (selectedObject.AgentHasData)
			{
				// selectedObject and tab are captured here, so the worker queries what was
				// selected when it was queued, even if the selection changes in the meantime.
				ThreadPool.QueueUserWorkItem(delegate
				                             	{
				                             		try
				                             		{
				                             			// The returned flags tell which follow-ups the agent
				                             			// reports as pending: Tree reloads the instance tree
				                             			// and Banners refetches banners.
				                             			EGuiState result = _InfoRetriever.GetDashboardInfo(selectedObject, tab, state);
				                             			AgentWrapper agent = selectedObject.Instance.Agent;
				                             			if ((result & EGuiState.Tree) != 0)
				                             			{
				                             				// Cleared as the banners are: the tree's refresh
				                             				// selects its node again, which polls anew.
				                             				agent.QueryExecutor.ResetGuiState(agent.SessionId, EGuiState.Tree);
				                             				_DashboardUpdater.RefreshInstanceAndDbTree();
				                             			}
				                             			if ((result & EGuiState.Banners) != 0)
				                             				RefreshBannerBody(agent);
				                             		}
				                             		finally
				                             		{
				                             			// This sits in finally so that an exception from the
				                             			// query still rearms the timer; without it, polling
				                             			// would stop for good.
				                             			timerSummaryUpdate.Start();
				                             		}
				                             	}
					);
			}
			else
				timerSummaryUpdate.Start();
			// The summary is prepared on a forced refresh and whenever history or errors are
			// requested, so it follows those sections.
			if (force || ((state & (EGuiState.History | EGuiState.Errors)) != 0))
				PrepareToRetrieveSummary(selectedObject);
			// On the Backup tab, scheduled tasks are prepared only for a server selection, while
			// history and errors are prepared for a server or a database. On the Restore tab, a
			// server gets scheduled restoring tasks and anything else gets restore history. For
			// example, UpdateView on the Restore tab with a database selected passes
			// ScheduledRestoringTasks | RestoreHistory, and only restore history is prepared.
			if (Model.SelectedTab == DashboardTab.Backup)
			{
				if (selectedObject.Type == SelectedObjectType.SqlServer && ((state & EGuiState.ScheduledTasks) != 0))
					PrepareToRetrieveScheduledBackupTasks(selectedObject);
				if ((state & EGuiState.History) != 0)
					PrepareToRetrieveHistory(selectedObject);
				if ((state & EGuiState.Errors) != 0)
					PrepareToRetrieveErrors(selectedObject);
			}
			else
			{
				if (selectedObject.Type == SelectedObjectType.SqlServer)
				{
					if ((state & EGuiState.ScheduledRestoringTasks) != 0)
						PrepareToRetrieveScheduledRestoringTasks(selectedObject);
				}
				else if ((state & EGuiState.RestoreHistory) != 0)
					PrepareToRetrieveRestoreHistory(selectedObject);
			}
		}

		/// <summary>
		/// With force false, the agent's GUI state is queried first, and nothing is fetched when
		/// that query errors or the Banners bit is clear; force skips this check.
		/// </summary>
		public void RefreshBanners(AgentWrapper agent, bool force)
		{
			ThreadPool.QueueUserWorkItem(delegate(object stateInfo)
			                             	{
												if (!force)
												{
													var stateQueryResult = agent.QueryExecutor.GetGuiState(agent.SessionId);
													if (!String.IsNullOrEmpty(stateQueryResult.Error))
														return;
													if ((stateQueryResult.Value & EGuiState.Banners) == 0)
														return;
												}
			                             		RefreshBannerBody(agent);
			                             	}
				);
		}

		/// <summary>
		/// Clears the agent's Banners flag before fetching, so the flag is cleared even if the
		/// banner query then fails and the method returns without touching the display. The ids
		/// sent are those of each SQL server of the agent, in list order; an agent with no servers
		/// sends an empty array.
		/// </summary>
		private void RefreshBannerBody(AgentWrapper agent)
		{
			agent.QueryExecutor.ResetGuiState(agent.SessionId, EGuiState.Banners);
			int[] sqlIds = new int[agent.SqlServers.Count];
			for (int i = 0; i < sqlIds.Length; i++)
				sqlIds[i] = agent.SqlServers[i].SqlServerInfo.Id;
			var queryResult = agent.QueryExecutor.GetBannerMessages(sqlIds);
			if (!String.IsNullOrEmpty(queryResult.Error))
				return;
			// Only this agent's entry is replaced; the view then receives the combined list from
			// GetAllBanners.
			_BannerAccumulator.UpdateBannerForAgent(agent.Features.AgentId, queryResult.Value);
			IList<DashboardBanner> banners = _BannerAccumulator.GetAllBanners();
			_DashboardUpdater.UpdateBanners(banners);
		}

		/// <summary>
		/// The public Retrieve methods share one pattern: Prepare on the calling thread (cache,
		/// empty result or 'collecting' subtitle), then queue the query. Date ranges and request
		/// details are read before queueing, so the worker uses what the controls held at call
		/// time.
		/// </summary>
		public void RetrieveSummary(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveSummary(instanceAndDb);
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetSummary(instanceAndDb));
		}
		public void RetrieveScheduledBackupTasks(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveScheduledBackupTasks(instanceAndDb);
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetScheduledBackupTasks(instanceAndDb));
		}
		public void RetrieveBackupHistory(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveHistory(instanceAndDb);
			HistoryRange range = _DashboardUpdater.GetDateRangeForBackupHistory();
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetBackupHistory(instanceAndDb, range));
		}
		public void RetrieveErrors(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveErrors(instanceAndDb);
			HistoryRange range = _DashboardUpdater.GetDateRangeForErrors();
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetErrors(instanceAndDb, range));
		}

		/// <summary>
		/// A deleted server's results are not shown for one registered again under its name.
		/// </summary>
		public void ForgetServer(SqlServerItem server)
		{
			_Cache.Remove(server);
		}

		/// <summary>
		/// In the Prepare methods, an agent without data gets an empty result pushed straight away,
		/// and a cache hit is shown immediately. Otherwise the section only gets its 'Collecting
		/// data...' subtitle and waits for the query. The summary's empty value is a SummaryInfo
		/// with empty backup and event summaries, whereas the history and error results carry a
		/// null Value.
		/// </summary>
		private void PrepareToRetrieveSummary(InstanceAndDb instanceAndDb)
		{
			if (!instanceAndDb.AgentHasData)
			{
				var result = new ServiceQueryResult<SummaryInfo>
				               	{
				               		Value = new SummaryInfo {Backups = new BackupSummary {}, Events = new EventsSummary()}
				               	};
				_DashboardUpdater.UpdateSummary(instanceAndDb, result);
				return;
			}
			var summary = _Cache.GetSummary(instanceAndDb);
			if (summary != null)
			{
				_DashboardUpdater.UpdateSummary(instanceAndDb, summary);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.Summary);
		}

		/// <summary>
		/// Unlike the other Prepare methods, the two scheduled-task ones have no AgentHasData check
		/// and go straight to the cache.
		/// </summary>
		private void PrepareToRetrieveScheduledBackupTasks(InstanceAndDb instanceAndDb)
		{
			var result = _Cache.GetScheduledBackupTasks(instanceAndDb);
			if (result != null)
			{
				_DashboardUpdater.UpdateScheduledBackupTasks(instanceAndDb, result);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.ScheduledBackupTasks);
		}

		private void PrepareToRetrieveHistory(InstanceAndDb instanceAndDb)
		{
			if (!instanceAndDb.AgentHasData)
			{
				var result = new ServiceQueryResult<TransRevisionInfo[]>();
				_DashboardUpdater.UpdateBackupHistory(instanceAndDb, result);
				return;
			}
			var history = _Cache.GetBackupHistory(instanceAndDb);
			if (history != null)
			{
				_DashboardUpdater.UpdateBackupHistory(instanceAndDb, history);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.BackupHistory);
		}

		private void PrepareToRetrieveRestoreHistory(InstanceAndDb instanceAndDb)
		{
			if (!instanceAndDb.AgentHasData)
			{
				var result = new ServiceQueryResult<RestoredRevision[]>();
				_DashboardUpdater.UpdateRestoreHistory(instanceAndDb, result);
				return;
			}
			var history = _Cache.GetRestoreHistory(instanceAndDb);
			if (history != null)
			{
				_DashboardUpdater.UpdateRestoreHistory(instanceAndDb, history);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.RestoreHistory);
		}

		private void PrepareToRetrieveErrors(InstanceAndDb instanceAndDb)
		{
			if (!instanceAndDb.AgentHasData)
			{
				var result = new ServiceQueryResult<ErrorItem[]>();
				_DashboardUpdater.UpdateErrors(instanceAndDb, result);
				return;
			}
			var errors = _Cache.GetErrors(instanceAndDb);
			if (errors != null)
			{
				_DashboardUpdater.UpdateErrors(instanceAndDb, errors);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.Errors);
		}

		private void PrepareToRetrieveScheduledRestoringTasks(InstanceAndDb instanceAndDb)
		{
			var result = _Cache.GetScheduledRestoreTasks(instanceAndDb);
			if (result != null)
			{
				_DashboardUpdater.UpdateScheduledRestoringTasks(instanceAndDb, result);
				return;
			}
			_DashboardUpdater.PrepareToRetrieveInfo(UpdatableInfoType.ScheduledRestoreTasks);
		}
		
		public void RetrieveScheduledRestoreTasks(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveScheduledRestoringTasks(instanceAndDb);
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetScheduledRestoreTasks(instanceAndDb));
		}

		public void RetrieveRestoreHistory(InstanceAndDb instanceAndDb)
		{
			PrepareToRetrieveRestoreHistory(instanceAndDb);
			RestoreHistoryRequestDetails requestDetails = View.Dashboard.sectionRestoreHistory.GetRequestDetails();
			ThreadPool.QueueUserWorkItem(_ => _InfoRetriever.GetRestoreHistory(instanceAndDb, requestDetails));
		}

		/// <summary>
		/// This timer callback runs on a thread-pool thread. The connection attempt and the banner
		/// sweep of the other agents run at most once a minute. For example, with 5-second ticks
		/// and the last forced attempt at 0 s, the ticks at 5 to 55 s skip them and the first tick
		/// at 60 s or later runs them.
		/// </summary>
		private void timerSummaryUpdate_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			bool forceConnectionAttempt = (DateTime.Now.Subtract(_LastTimeForceConnection).TotalMinutes >= 1);
			if (forceConnectionAttempt)
				_LastTimeForceConnection = DateTime.Now;
			bool needStart = true;
			InstanceAndDb selecetdObj = Model.SelectedObj;
			// There is no agent when nothing is selected or the selection has no instance; in that
			// case only the periodic banner sweep can run.
			AgentWrapper agent = (selecetdObj != null && selecetdObj.Instance != null) ? selecetdObj.Instance.Agent : null;
			if (agent != null)
			{
				if (agent.IsNotConnected)
				{
					// A disconnected agent gets a service state refresh on the UI thread at most
					// once a minute, and no dashboard query is made for it.
					if (forceConnectionAttempt)
						ThreadGuiWorker.Invoke(View.ParentForm,
						                       delegate
						                       	{
						                       		Env.RefreshServiceState();
						                       	});
				}
				else
				{
					RefreshDashboardsInfo(EGuiState.None, false);
					// RefreshDashboardsInfo rearms the timer itself, so the start at the end of
					// this method is skipped.
					needStart = false;
				}
			}
			if (forceConnectionAttempt)
			{
				IEnumerable<AgentWrapper> agents = Model.Agents.AllAgents;
				foreach (var a in agents)
				{
					// The selected agent is skipped because its banners already come through
					// RefreshDashboardsInfo's result flags; other agents are polled only when
					// active and holding a query executor.
					if (a != null && a != agent //not yet updated
						&& a.Status == AgentStatus.Active && a.QueryExecutor != null)
						RefreshBanners(a, false);
				}
			}
			if (needStart)
				timerSummaryUpdate.Start();
		}

		/// <summary>
		/// Performs a full reload after the selection changes. Panels are cleared, the current
		/// tab's sections are requested with force (so the summary is included), and then the
		/// dashboard layout and menu items are adjusted to the selection.
		/// </summary>
		public void UpdateView()
		{
			View.Dashboard.ClearDashboardPanels(true);
			EGuiState state = EGuiState.None;
			if (Model.SelectedTab == DashboardTab.Backup)
			{
				state = EGuiState.History | EGuiState.ScheduledTasks | EGuiState.Errors;
			}
			else
			{
				state = EGuiState.ScheduledRestoringTasks | EGuiState.RestoreHistory;
			}
			InstanceAndDb selectedObj = Model.SelectedObj;
			switch (selectedObj.Type)
			{
				case SelectedObjectType.SqlServer:
				case SelectedObjectType.Database:
					RefreshDashboardsInfo(state, true);
					break;
			}
			// The status handed to the menu controller is the selected agent's; for the 'All'
			// selection it is the local agent's, or Stopped when there is no local agent.
			AgentWrapper agent = null;
			AgentStatus status;
			if (selectedObj.Type != SelectedObjectType.All)
			{
				agent = selectedObj.Instance.Agent;
				status = agent.Status;
				timerSummaryUpdate.Enabled = (agent.Status == AgentStatus.Active); //need to stop and start the timer, if needed
			}
			else if (Env.AgentStore.LocalAgent != null)
			{
				status = Env.AgentStore.LocalAgent.Status;
			}
			else
			{
				status = AgentStatus.Stopped;
			}
			View.Dashboard.AdjustForInstance(selectedObj);
			_MenuItemsController.UpdateGuiState(selectedObj, status);
		}

		/// <summary>
		/// Stores the tab in the model before refreshing, because RefreshDashboardsInfo reads
		/// Model.SelectedTab to pick sections. For the 'All' selection, panels are cleared and
		/// nothing is requested.
		/// </summary>
		private void UpdateSelectedTab()
		{
			View.Dashboard.ClearDashboardPanels(false);
			DashboardTab tab = View.Dashboard.SelectedTab;
			Model.SelectedTab = tab;
			EGuiState state = EGuiState.None; 
			if (tab == DashboardTab.Backup)
			{
				state = EGuiState.History | EGuiState.ScheduledTasks | EGuiState.Errors;
			}
			else
			{
				state = EGuiState.ScheduledRestoringTasks | EGuiState.RestoreHistory;
			}
			InstanceAndDb selectedObj = Model.SelectedObj;
			switch (selectedObj.Type)
			{
				case SelectedObjectType.SqlServer:
				case SelectedObjectType.Database:
					RefreshDashboardsInfo(state, true);
					break;
				default:
					return;
			}
		}
	}
}
