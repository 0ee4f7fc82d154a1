/*
 * Implements IDashboardGuiUpdater for the main form, marshalling calls from worker threads onto
 * the UI thread through ThreadGuiWorker.Invoke with the form. Each per-section update first
 * compares the result's InstanceAndDb with Model.SelectedObj and drops the result when the
 * selection has moved on, so a slow query cannot overwrite the newer selection's panels. Apart
 * from the summary, a result carrying an Error leaves its section as it was. The getters read
 * control values on the UI thread for the async updater to use in its background queries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.GuiTool.UserControls.MA.Dashboard;

namespace TalreRix.GuiTool.Engine
{
	class DashboardGuiUpdater : IDashboardGuiUpdater
	{
		private readonly MainForm P;
		private readonly DashboardModel Model;

		public DashboardGuiUpdater(MainForm mainForm, DashboardModel model)
		{
			P = mainForm;
			Model = model;
		}

		/// <summary>
		/// All sets the 'Collecting data...' subtitle on every one of the six sections; any other
		/// value sets only the matching one.
		/// </summary>
		public void PrepareToRetrieveInfo(UpdatableInfoType infoType)
		{
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.Summary)
				P.MA.Dashboard.sectionSummary.panelSummary.SubTitle = "Collecting data...";
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.BackupHistory)
				P.MA.Dashboard.sectionBackupHistory.panelHistory.SubTitle = "Collecting data...";
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.ScheduledBackupTasks)
				P.MA.Dashboard.scheduleSection.panelSchedule.SubTitle = "Collecting data...";
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.Errors)
				P.MA.Dashboard.sectionLastErrors.CollapsedPanel.SubTitle = "Collecting data...";
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.ScheduledRestoreTasks)
				P.MA.Dashboard.sectionScheduledRestoringTasks.panelSchedule.SubTitle = "Collecting data...";
			if (infoType == UpdatableInfoType.All || infoType == UpdatableInfoType.RestoreHistory)
				P.MA.Dashboard.sectionRestoreHistory.panelHistory.SubTitle = "Collecting data...";
		}
		
		/// <summary>
		/// Reloads databases under the selected tree node. For a database node, the parent server
		/// node is reloaded and the database's name is passed along so it can be selected again.
		/// For any other node, the node itself is reloaded with an empty name. Without a selected
		/// node, nothing happens.
		/// </summary>
		public void RefreshInstanceAndDbTree()
		{

			ThreadGuiWorker.Invoke(P,
			                       delegate
			                       	{
			                       		TreeNode node = P.MA.instancesControl.treeInstances.SelectedNode;
			                       		if (node != null)
			                       		{
			                       			TreeNode parent = node;
			                       			if (node.Tag is DatabaseItem)
			                       			{
			                       				if (node.Parent != null)
			                       					parent = node.Parent;
			                       			}
			                       			string selectedDb = (node != null && node.Tag is DatabaseItem) ? ((DatabaseItem)node.Tag).Name : String.Empty;
			                       			P.Env.RetrieveDatabases(parent, selectedDb);
			                       		}
			                       	});
		}

		public void UpdateSummary(InstanceAndDb instanceAndDb, ServiceQueryResult<SummaryInfo> result)
		{
			// The summary is passed on even when it carries an error, because SetSummary receives
			// the whole result.
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;

			ThreadGuiWorker.Invoke(P,
			                       delegate
			                       	{ P.MA.Dashboard.SetSummary(instanceAndDb, result); });
		}
		public void UpdateBackupHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<TransRevisionInfo[]> result)
		{
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;

			// The conversion happens before the error check and turns a null Value into an empty
			// array, so the empty result pushed for an agent without data still shows as an empty
			// list.
			RevisionListQueryResult2 result2 = new RevisionListQueryResult2(result);
			if (String.IsNullOrEmpty(result2.Error))
				ThreadGuiWorker.Invoke(P, delegate
				                          	{
				                          		P.MA.Dashboard.UpdateBackupHistory(result2);
				                          		// LastRefreshDate is updated only by backup history
				                          		// and errors.
				                          		P.MA.LastRefreshDate = DateTime.Now;
				                          	});
		}
		public void UpdateScheduledBackupTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<ScheduleGroup[]> result)
		{
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;
			if (String.IsNullOrEmpty(result.Error))
				ThreadGuiWorker.Invoke(P, delegate
				                          	{
				                          		// Only the result's Error is consulted here; the
				                          		// schedule is drawn from the current selection.
				                          		var selectedInstance = Model.SelectedObj;
				                          		P.MA.Dashboard.DisplaySchedule(selectedInstance);
				                          	});
		}
		public void UpdateErrors(InstanceAndDb instanceAndDb, ServiceQueryResult<ErrorItem[]> result)
		{
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;
			if (String.IsNullOrEmpty(result.Error))
				ThreadGuiWorker.Invoke(P, delegate
				                          	{
				                          		P.MA.Dashboard.SetErrors(result);
				                          		P.MA.LastRefreshDate = DateTime.Now;
				                          	});
		}
		public void UpdateBanners(IList<DashboardBanner> banners)
		{
			ThreadGuiWorker.Invoke(P, delegate { P.MA.Dashboard.ViewBanners(banners); });
		}
		/// <summary>
		/// The getters return the value the delegate assigned, so they rely on
		/// ThreadGuiWorker.Invoke having run it before returning; otherwise they return null.
		/// </summary>
		public HistoryRange GetDateRangeForBackupHistory()
		{
			HistoryRange range = null;
			ThreadGuiWorker.Invoke(P, delegate { range = P.MA.Dashboard.sectionBackupHistory.GetDateRange(); });
			return range;
		}
		public RestoreHistoryRequestDetails GetRequestDetails()
		{
			RestoreHistoryRequestDetails range = null;
			ThreadGuiWorker.Invoke(P, delegate { range = P.MA.Dashboard.sectionRestoreHistory.GetRequestDetails(); });
			return range;
		}
		public HistoryRange GetDateRangeForErrors()
		{
			HistoryRange range = null;
			ThreadGuiWorker.Invoke(P, delegate { range = P.MA.Dashboard.sectionLastErrors.GetDateRange(); });
			return range;
		}
		/// <summary>
		/// Makes one Invoke per message, in list order; the error flag chooses the box kind for all
		/// of them.
		/// </summary>
		public void ShowMsgBox(bool error, IList<string> messages)
		{
			foreach (var sMessage in messages)
			{
				if (error)
					ThreadGuiWorker.Invoke(P, delegate { MsgBox.ShowError(P, sMessage); });
				else
					ThreadGuiWorker.Invoke(P, delegate { MsgBox.ShowInformation(P, sMessage); });
			}
		}
		public void ReactOnException(Exception ex)
		{
			ThreadGuiWorker.Invoke(P, delegate { ExceptionManager.TrySendReport(ex, false); });
		}
		public void UpdateScheduledRestoringTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoreSummarySectionContent> result)
		{
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;
			if (String.IsNullOrEmpty(result.Error))
				ThreadGuiWorker.Invoke(P, delegate
				{
					var selectedInstance = Model.SelectedObj;
					P.MA.Dashboard.DisplayScheduledRestoringTasks(selectedInstance, result.Value);
				});
		}
		public void UpdateRestoreHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoredRevision[]> result)
		{
			if (!InstanceAndDb.AreEquals(instanceAndDb, Model.SelectedObj)) //update isn't relevant for selected option anymore
				return;

			if (String.IsNullOrEmpty(result.Error))
				ThreadGuiWorker.Invoke(P, delegate
				{
					P.MA.Dashboard.UpdateRestoreHistory(result);
				});
		}
	}
}
