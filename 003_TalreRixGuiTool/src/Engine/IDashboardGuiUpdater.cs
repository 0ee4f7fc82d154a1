using System.Collections.Generic;
using TalreRix.GuiTool.UserControls.MA.Dashboard;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// All operations with gui must be passed through this interface. It is base for stored result in AppGuiHost
	/// </summary>
	internal interface IDashboardGuiUpdater
	{
		/// <summary>
		/// Date range that limits the error query for the dashboard.
		/// </summary>
		HistoryRange GetDateRangeForErrors();

		HistoryRange GetDateRangeForBackupHistory();

		RestoreHistoryRequestDetails GetRequestDetails();

		/// <summary>
		/// Called before a fetch of the given kind, so extra UI work lives in one place.
		/// </summary>
		void PrepareToRetrieveInfo(UpdatableInfoType infoType);

		/// <summary>
		/// Each Update method receives the instance and database the query was for, plus a result
		/// that can hold an error instead of data.
		/// </summary>
		void UpdateBackupHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<TransRevisionInfo[]> result);

		void UpdateSummary(InstanceAndDb instanceAndDb, ServiceQueryResult<SummaryInfo> result);
		void UpdateScheduledBackupTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<ScheduleGroup[]> result);

		void UpdateErrors(InstanceAndDb instanceAndDb, ServiceQueryResult<ErrorItem[]> result);

		void UpdateScheduledRestoringTasks(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoreSummarySectionContent> result);

		void UpdateRestoreHistory(InstanceAndDb instanceAndDb, ServiceQueryResult<RestoredRevision[]> oResult);

		void RefreshInstanceAndDbTree();

		/// <summary>
		/// Replaces the banners that are shown with the list given.
		/// </summary>
		void UpdateBanners(IList<TalreRix.GuiTool.Engine.Dashboard.DashboardBanner> banners);

		/// <summary>
		/// The error flag chooses error styling; messages are shown together.
		/// </summary>
		void ShowMsgBox(bool error, IList<string> messages);

		void ReactOnException(System.Exception ex);
	}

	/// <summary>
	/// A flag for all methods with grid update. So, we will have only one location for needed extra actions
	/// </summary>
	enum UpdatableInfoType
	{
		/// <summary>
		/// None and All are markers rather than grids; All covers every other kind.
		/// </summary>
		None,
		All,
		BackupHistory,
		Summary,
		ScheduledBackupTasks,
		Errors,
		ScheduledRestoreTasks,
		RestoreHistory
	}
}
