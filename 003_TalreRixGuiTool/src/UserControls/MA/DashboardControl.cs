/*
 * Shows a dashboard for a selected SQL Server instance or database: a banner strip on top, then a
 * header panel holding an informer link, a summary section and a tab control with backup and
 * restore sections. Callers push data in through the public and internal methods, each of which
 * fills one section. AdjustForInstance decides which sections are visible from the header's
 * display mode and the selection type, and EmptyContent swaps the whole panel for a centred label.
 * Several paths end in UpdateHeight, which sizes the control to its content and guards against
 * re-entry because resizing raises SizeChanged, which calls it again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.UiStyle;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.UserControls.MA.Dashboard;


namespace TalreRix.GuiTool.UserControls.MA
{
	public partial class DashboardControl : UserControl
	{
		#region Public Properties

		/// <summary>
		/// Maps the selected tab page back to the enum, returning Unknown when neither known page
		/// is selected.
		/// </summary>
		public DashboardTab SelectedTab
		{
			get
			{
				if (tabsBackup_or_Restore.SelectedTab == tabBackup)
					return DashboardTab.Backup;

				if (tabsBackup_or_Restore.SelectedTab == tabRestore)
					return DashboardTab.Restore;

				return DashboardTab.Unknown;
			}
		}

		#endregion


		#region Constructors

		public DashboardControl()
		{
			InitializeComponent();
			DoubleBuffered = true;

			// Double buffering in container cuts down on flicker
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			
			// Designer colours are replaced at runtime with CustomColor values, and the collapse
			// button is hidden.
			panelParent.HeaderBeginColor = CustomColor.DashBordHeaderBeginColor;
			panelParent.HeaderEndColor = CustomColor.DashBordHeaderEndColor;
			panelParent.BorderColor = CustomColor.DashBordHeaderEndColor;
			panelParent.BackColor = CustomColor.DashBordBackgroundColor;
			panelParent.ShowButton = false;

			panelParent.HeaderText = string.Empty;
			// The errors section starts with an empty array so it has defined content before any
			// query result arrives.
			sectionLastErrors.ViewErrors(new ErrorItem[0]);

			// Init banners container
			tableBanners.ColumnCount = 1;
			// The designer's single 50% row and column are discarded; the table starts with zero
			// rows and one AutoSize column, and ViewBanners adds one AutoSize row per banner.
			tableBanners.ColumnStyles.Clear();
			tableBanners.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 0)); // single column
			tableBanners.RowCount = 0;
			tableBanners.RowStyles.Clear();

			tableBanners.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableBanners.AutoSize = true;
			tableBanners.Visible = true;
			// The banner strip stays hidden until ViewBanners has something to show.
			panelBanners.Visible = false;

			LinkHandlers();
		}

		private void LinkHandlers()
		{
			// On each mouse move over this control, the errors section's tooltip is hidden unless
			// GetChildAtPoint returns that section.
			MouseMove +=
				(s, e) =>
				{
					// Hide tooltip from error blocks, if mouse is over error block
					var currentControl = GetChildAtPoint(e.Location);
					if (currentControl != sectionLastErrors)
						sectionLastErrors.HideTooltip();
				};

			// All three tables and the control itself funnel their size changes into UpdateHeight,
			// so growth anywhere in the layout resizes the dashboard.
			tableLayoutPanel.SizeChanged += tableLayoutPanel_SizeChanged;
			tableLayoutBackup.SizeChanged += tableLayoutBackup_SizeChanged;
			tableLayoutRestore.SizeChanged += tableLayoutRestore_SizeChanged;

			SizeChanged += Dashboard_SizeChanged;
		}


		#endregion


		#region Private Fields
		
		bool _EmptyContent;
		/// <summary>
		/// True shows labelEmpty over the full area and hides panelParent; UpdateHeight reads this
		/// flag to choose between fitting the parent and fitting the content.
		/// </summary>
		bool EmptyContent
		{
			get { return _EmptyContent; }
			set
			{
				_EmptyContent = value;
				labelEmpty.Visible = value;
				panelParent.Visible = !value;
			}
		}

		#endregion


		#region Public methods

		/// <summary>
		/// Clears subtitles and contents of the backup history, errors and schedule sections, and
		/// the summary only on request; the restore sections are left as they are.
		/// </summary>
		public void ClearDashboardPanels(bool clearSummaryBlock)
		{
			if (clearSummaryBlock)
			{
				sectionSummary.panelSummary.SubTitle = "";
				sectionSummary.ClearSummary();
			}

			sectionBackupHistory.panelHistory.SubTitle = "";
			sectionBackupHistory.Clear();

			sectionLastErrors.CollapsedPanel.SubTitle = "";
			sectionLastErrors.Clear();

			scheduleSection.panelSchedule.SubTitle = "";
			scheduleSection.Clear();
		}

		/// <summary>
		/// Only a None selection returns early; after that Instance and Agent are used without null
		/// checks. AdjustForInstance sets visibility first, schedules load only for an Active
		/// agent, and the informer shows when the agent lacks the scheduled-backup feature yet the
		/// instance already has scheduled backup tasks.
		/// </summary>
		public void DisplaySchedule(InstanceAndDb instanceAndDb)
		{
			if (instanceAndDb.Type == SelectedObjectType.None) return;

			
				AgentStatus agentStatus = instanceAndDb.Instance.Agent.Status;
			AdjustForInstance(instanceAndDb);
			if (agentStatus == AgentStatus.Active)
			scheduleSection.SetSchedulesFor(instanceAndDb.Instance);

			var agentWrapper = instanceAndDb.Instance.Agent;
			scheduleSection.ChangeInformerVisibility(!agentWrapper.Features.CanDo(QuotaCanDo.ManageScheduledbackups) && instanceAndDb.Instance.ScheduledBackupTasks.Length > 0);
		
		}

		public void SetSummary(InstanceAndDb instanceAndDb, ServiceQueryResult<SummaryInfo> result)
		{
			var summary = result.Value;

			// A result with an error, or a summary missing Events or Backups, leaves the section
			// unchanged, as does a null agent below.
			if (!string.IsNullOrEmpty(result.Error) || summary.Events == null || summary.Backups == null)
			{
				return;
			}

		var currentState = instanceAndDb.Instance.SqlServerInfo;
			var databaseName = instanceAndDb.Db != null ? instanceAndDb.Db.Name : string.Empty;
			var agentWrapper = instanceAndDb.Instance.Agent;

			if (agentWrapper == null)
				return;

			sectionSummary.panelSummary.SubTitle = SummaryPreviewHelper.GetSummaryTitle(summary);

			// The second argument is true only when the selection is a server; a selection without
			// a database passes an empty database name to the HTML builder.
			var statusIconPath = SummaryPreviewHelper.GetStatusIconShortFilename(summary.GeneralStatus,
				instanceAndDb.Type == SelectedObjectType.SqlServer);
			var statusIcon = SummaryPreviewHelper.GetStatusIcon(statusIconPath);

			var info = SummaryPreviewHelper.GetHtmlSummary(agentWrapper, result, currentState, databaseName);
			sectionSummary.SetSummaryInfo(statusIcon, info);
		}

		internal void UpdateBackupHistory(RevisionListQueryResult2 result)
		{
			// The subtitle is cleared before the checks, so a failed result or a disposing control
			// still loses the old subtitle.
			sectionBackupHistory.panelHistory.SubTitle = string.Empty;

			if (!string.IsNullOrEmpty(result.Error) || Disposing)
				return;

			sectionBackupHistory.ViewHistory(result.Revisions);
		}

		public void UpdateRestoreHistory(ServiceQueryResult<RestoredRevision[]> result)
		{
			sectionRestoreHistory.panelHistory.SubTitle = string.Empty;

			if (!string.IsNullOrEmpty(result.Error) || Disposing)
				return;

			sectionRestoreHistory.ViewHistory(result.Value);
		}

		/// <summary>
		/// Accepts a null selection; the header is then built for a null instance and both header
		/// texts become empty.
		/// </summary>
		public void AdjustForInstance(InstanceAndDb instanceAndDb)
		{
			var instance = instanceAndDb != null ? instanceAndDb.Instance : null;
			var header = DashboardHeader.CreateFor(instance);

			if (instance != null)
			{
				panelParent.HeaderText = "SQL Server: ";
				panelParent.HeaderText2 = instance.SqlServerInfo.DisplayName;
			}
			else
				panelParent.HeaderText = panelParent.HeaderText2 = string.Empty;

			switch (header.HowToDisplay)
			{
				// Only the centre label text changes here; section visibilities are not touched
				// because panelParent is hidden anyway.
				case DisplayStatusAs.InCenter:
					labelEmpty.Text = header.Text;
					EmptyContent = true;
					break;

				case DisplayStatusAs.Informer:
					// The header text is turned into link spans, and their number must equal the
					// number of tags, otherwise NotSupportedException is thrown with the text; tag
					// i is attached to link i.
					GuiWorker.ActivateLinks(linkDoAction.LinkLabel, header.Text);
					if (linkDoAction.LinkLabel.Links.Count != header.Tags.Count)
						throw new NotSupportedException(header.Text);
					for (int i = 0; i < linkDoAction.LinkLabel.Links.Count; i++)
						linkDoAction.LinkLabel.Links[i].Tag = header.Tags[i];

					EmptyContent = false;
					sectionLastErrors.Visible = sectionSummary.Visible = true;
					linkDoAction.Visible = true;
					break;

				case DisplayStatusAs.Summary:
					#region Summary

					// The icon is always chosen as for a server here, whatever the selection type;
					// the tabs are hidden further down.
					var statusIconPath = SummaryPreviewHelper.GetStatusIconShortFilename(header.Status, true);
					var statusIcon = SummaryPreviewHelper.GetStatusIcon(statusIconPath);

					sectionSummary.SetSummaryInfo(statusIcon, header);
					sectionSummary.panelSummary.SubTitle = header.HeaderText;

					EmptyContent = false;
					sectionLastErrors.Visible = false;
					sectionSummary.Visible = true;
					linkDoAction.Visible = false;

					#endregion
					break;

				case DisplayStatusAs.None:
					EmptyContent = false;
					sectionLastErrors.Visible = sectionSummary.Visible = true;
					linkDoAction.Visible = false;
					break;
			}

			// The schedule section only appears for a server and the backup history only for a
			// database, and neither appears in Summary mode.
			scheduleSection.Visible = instanceAndDb != null
				&& instanceAndDb.Type == SelectedObjectType.SqlServer
				&& header.HowToDisplay != DisplayStatusAs.Summary;

			sectionBackupHistory.Visible = instanceAndDb != null
				&& instanceAndDb.Type == SelectedObjectType.Database
				&& header.HowToDisplay != DisplayStatusAs.Summary;

			panelTabs.Visible = header.HowToDisplay != DisplayStatusAs.Summary;

			// Restore sections depend only on the selection type, not on the display mode.
			sectionScheduledRestoringTasks.Visible = instanceAndDb != null && instanceAndDb.Type == SelectedObjectType.SqlServer;
			sectionRestoreHistory.Visible = instanceAndDb != null && instanceAndDb.Type == SelectedObjectType.Database;

			// The restore tab is added or removed by the PerformScheduledRestore feature, with
			// Contains checks to avoid duplicates; if any link in the chain is null the tab is
			// left as it is.
			if (instanceAndDb != null && instanceAndDb.Instance!= null && instanceAndDb.Instance.Agent != null && instanceAndDb.Instance.Agent.Features != null)
			{
				if (instanceAndDb.Instance.Agent.Features.CanDo(QuotaCanDo.PerformScheduledRestore))
				{
					if (!tabsBackup_or_Restore.Controls.Contains(tabRestore))
						tabsBackup_or_Restore.Controls.Add(tabRestore);
				}
				else
				{
					if (tabsBackup_or_Restore.Controls.Contains(tabRestore))
						tabsBackup_or_Restore.Controls.Remove(tabRestore);
				}
			}

			UpdateHeight();
		}

		internal void SetErrors(ServiceQueryResult<ErrorItem[]> result)
		{
			sectionLastErrors.CollapsedPanel.SubTitle = string.Empty;

			if (!string.IsNullOrEmpty(result.Error) || Disposing)
				return;

			sectionLastErrors.ViewErrors(result.Value);
		}

		internal void ViewBanners(IList<DashboardBanner> banners)
		{
			// Make a copy of current banners list
			var currentBannerList = new List<DashboardBanner>();
			// Current banners are collected from the hosted controls; order does not matter
			// because CompareBanners matches by Id.
			for (int i = tableBanners.Controls.Count - 1; i >= 0; i--)
				currentBannerList.Add(((BannerControl)tableBanners.Controls[i]).GetBanner());

			// A null list never counts as identical, so it always falls through to the hide
			// branch.
			bool bannerListsAreIdentical = banners != null && CompareBanners(currentBannerList, banners);

			if (bannerListsAreIdentical)
			{
				// Nothing changed, just keep panel visible, if we've something to display
				if (currentBannerList.Count > 0)
					panelBanners.Visible = true;

				return;
			}

			// Now, if no banners found - hide container and exit
			if (banners == null || banners.Count == 0)
			{
				// The banner controls already in the table stay there; only the strip is hidden.
				panelBanners.Visible = false;
				tableBanners.RowCount = 1;
				return;
			}

			// otherwise, update banners
			WinAPI.BeginUpdate(panelBanners.Handle);

			// First - remove old banners
			for (int i = tableBanners.Controls.Count - 1; i >= 0 ; i--)
				tableBanners.Controls.RemoveAt(i);

			tableBanners.RowCount = banners.Count;

			// Now, create banners from models
			for (int i = 0; i < banners.Count; i++)
			{
				var banner = banners[i];
				tableBanners.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				// Each banner control fills its cell and forwards its Action through BannerAction.
				var control = CreateBannerControl(banner);

				tableBanners.Controls.Add(control, 0, i);
			}

			panelBanners.Visible = true;

			WinAPI.EndUpdate(panelBanners.Handle);

			// If there is some leading control for banners - send to back for correct docking
			panelBanners.SendToBack();

			UpdateHeight();
		}

		public void DisplayScheduledRestoringTasks(InstanceAndDb instanceAndDb, RestoreSummarySectionContent content)
		{
			if (instanceAndDb.Type == SelectedObjectType.None) return;


			AgentStatus agentStatus = instanceAndDb.Instance.Agent.Status;
			
			var agentWrapper = instanceAndDb.Instance.Agent;
			bool showHint = (!agentWrapper.Features.CanDo(QuotaCanDo.PerformScheduledRestore) && instanceAndDb.Instance.ScheduledRestoringTasks.Length > 0);
			if (agentStatus == AgentStatus.Active)
			    sectionScheduledRestoringTasks.UpdateView(instanceAndDb.Instance, showHint, content);
 
			// Height is recomputed even when the agent is not Active and the view was not updated.
			UpdateHeight();
		}
		#endregion


		#region Private methods

		/// <summary>
		/// Checks if any banner changed
		/// </summary>
		bool CompareBanners(List<DashboardBanner> banners1, IList<DashboardBanner> banners2)
		{
			// Lists match only when counts are equal and every banner in the first has an Id match
			// in the second that DashboardBanner.Compare accepts; for example, [A, B] against [B,
			// A'] with A' changed returns false.
			if (banners1.Count != banners2.Count)
				return false;

			foreach (var banner1 in banners1)
			{
				DashboardBanner banner2 = null;
				foreach (var b in banners2)
				{
					if (banner1.Id == b.Id)
					{
						banner2 = b;
						break;
					}
				}

				if (banner2 == null)
					return false;

				bool areIdentical = DashboardBanner.Compare(banner1, banner2);

				if (!areIdentical)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Raised with the originating BannerControl as sender.
		/// </summary>
		public event EventHandler<BannerEventArgs> BannerAction;

		/// <summary>
		/// Create banner control
		/// </summary>
		private Control CreateBannerControl(DashboardBanner banner)
		{
			var newBanner = new BannerControl();
			newBanner.Dock = DockStyle.Fill;
			// The 10-pixel bottom margin spaces stacked banners apart.
			newBanner.Margin = new Padding(0, 0, 1, 10);
			newBanner.Init(banner);
			newBanner.Action += (s, e) =>
			{
				if (BannerAction != null)
					BannerAction(s, e);
			};

			return newBanner;
		}

		void Dashboard_SizeChanged(object sender, EventArgs e)
		{
			// The summary adjusts to the new width before the height is recomputed from it.
			sectionSummary.AdjustSize();
			UpdateHeight();
		}

		private void tableLayoutPanel_SizeChanged(object sender, EventArgs e)
		{
			UpdateHeight();
		}

		private void tableLayoutBackup_SizeChanged(object sender, EventArgs e)
		{
			UpdateHeight();
		}

		private void tableLayoutRestore_SizeChanged(object sender, EventArgs e)
		{
			UpdateHeight();
		}

		/// <summary>
		/// Set only while UpdateHeight runs, so the SizeChanged events it triggers return at once.
		/// </summary>
		bool _IsNowUpdating;

		private void UpdateHeight()
		{
			// Prevent recursion
			if (_IsNowUpdating)
				return;

			_IsNowUpdating = true;

			if (EmptyContent)
			{
				// Requires a parent; the control fills it minus 2 pixels.
				Height = Parent.Height - 2;
			}
			else
			{
				// For example, with tableLayoutBackup at 633 the tabs get 663, panelTabs 673, and
				// with no banners and tableLayoutPanel at 597 the control becomes 657.
				if (tabsBackup_or_Restore.SelectedTab == tabBackup)
					tabsBackup_or_Restore.Height = tableLayoutBackup.Height + 30;
				else
					tabsBackup_or_Restore.Height = tableLayoutRestore.Height + 30;

				panelTabs.Height = tabsBackup_or_Restore.Height + 10;
				Height = tableBanners.Height + tableLayoutPanel.Height + 60;
			}

			_IsNowUpdating = false;
		}


		#endregion



		/// <summary>
		/// Unknown, or any other value, leaves the selection unchanged.
		/// </summary>
		public void SelectTab(DashboardTab dashboardTab)
		{
			switch (dashboardTab)
			{
				case DashboardTab.Backup:
					tabsBackup_or_Restore.SelectedTab = tabBackup;
					break;
				case DashboardTab.Restore:
					tabsBackup_or_Restore.SelectedTab = tabRestore;
					break;
				default:
					break;
			}
		}
	}
}
