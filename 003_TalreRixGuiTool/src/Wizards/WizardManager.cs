/*
 * Static factories that each pair a wizard or dialog model with a host form, set the form's
 * caption, color scheme, border and size, and return it unshown to the caller. Each builds its
 * model from the given data, sometimes first wrapping extra arguments into a data object, then
 * hosts it in WindowHost for step wizards or TabbedDialogHost for tabbed dialogs. Most are
 * centered on their parent with no taskbar entry, icon or maximize and minimize buttons; some set
 * an exact Size while others set only a MinimumSize floor, whatever their border style.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Deploy;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Activation;
using TalreRix.GuiTool.Wizards.Deactivation;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.Converter;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.GuiTool.Wizards.DownloadFiles;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.RunScheduledBackup;
using TalreRix.GuiTool.Wizards.Scheduler;
using TalreRix.GuiTool.Wizards.ScheduleRestore;
using TalreRix.GuiTool.Wizards.SetupFilesBackup;
using TalreRix.GuiTool.Wizards.UpgradeToAzure;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Forms.DownloadManager;
using TalreRix.GuiTool.TabbedDialogs;
using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog;
using TalreRix.GuiTool.TabbedDialogs.RevDetails;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.SharedLocalBLL.DAL;



namespace TalreRix.GuiTool.Wizards
{
	partial class WizardManager
	{
		/// <summary>
		/// Register SQL Server wizard: fixed border, Normal color scheme and an exact 670x450 size.
		/// </summary>
		public static Form CreateRegisterSqlServerWizard(RegisterSqlServerWizardData data)
		{
			var wizardModel = new RegisterSqlServerWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Register SQL Server";
			window.ColorSchema = WizardColorSchema.Normal;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.Size = new System.Drawing.Size(670, 450);
			return window;
		}

		/// <summary>
		/// Delete Registration wizard on the White scheme; although its border is fixed it sets
		/// only a 500x350 MinimumSize rather than an exact size.
		/// </summary>
		public static Form CreateDeleteSqlServerWizard(DeleteSqlServerWizardData data)
		{
			var wizardModel = new DeleteSqlServerWizardModel(data);
			WindowHost window = new WindowHost( wizardModel );
			window.Text = "Delete Registration";
			window.ColorSchema = WizardColorSchema.White;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(500, 350);
			return window;
		}

		/// <summary>
		/// Activation wizard; the model gets only the agent's QueryExecutor, not the whole wrapper.
		/// </summary>
		public static Form CreateActivateWizard(ActivateWizardData data, AgentWrapper agent)
		{
			// Overwrites any MasterEmail the caller put in data with the value held by
			// AgentListStore.
			data.MasterEmail = AgentListStore.MasterEmail;

			var wizardModel = new ActivateWizardModel(data, agent.QueryExecutor);
			var window = new WindowHost(wizardModel);
			// The caption is "Activate " followed by the application name from AppInfo.
			window.Text = "Activate " + SharedLocalBLL.AppInfo.Name;
			window.ColorSchema = WizardColorSchema.White;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.Size = new System.Drawing.Size(600, 460);
			return window;
		}

		/// <summary>
		/// Deactivation wizard builds its own DeactivateWizardData from the environment and agent,
		/// so callers pass those two instead of a prepared data object; fixed 600x450 on the White
		/// scheme.
		/// </summary>
		public static Form CreateDeactivateWizard(AppEnvironment env, AgentWrapper agent)
		{
			var wizardData = new DeactivateWizardData(env, agent);
			var wizardModel = new DeactivateWizardModel(wizardData);
			var window = new WindowHost(wizardModel);
			window.Text = "Deactivate agent";
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.ColorSchema = WizardColorSchema.White;
			window.Size = new System.Drawing.Size(600, 450);
			return window;
		}

		/// <summary>
		/// Schedule Backup wizard; no ColorSchema is set here, so the host's own default applies,
		/// with a fixed border and a 700x600 floor.
		/// </summary>
		public static Form CreateScheduleWizard(ScheduleWizardData data)
		{

			var wizardModel = new ScheduleWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Schedule Backup";
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 600);
			return window;
		}

		/// <summary>
		/// Backup Database wizard, shaped like the schedule wizard but with a 700x500 floor.
		/// </summary>
		public static Form CreateBackupWizard(BackupWizardData data)
		{
			var wizardModel = new BackupWizardModel(data);
			var window = new WindowHost(wizardModel);
			window.Text = "Backup Database";
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 500);
			return window;
		}

		/// <summary>
		/// Convert wizard: resizable with a 700x550 floor.
		/// </summary>
		public static Form CreateConvertWizard(ConvertWizardData data)
		{
			var wizardModel = new ConvertWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Convert to a native SQL Server backup";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 550);
			
			// Gives the data object a reference to the host window after the window is fully
			// configured; this is the only factory here that passes the window back into its data.
			data.SetParentForm(window);

			return window;
		}

		/// <summary>
		/// Download wizard: resizable with a 700x550 floor.
		/// </summary>
		public static Form CreateDownloadWizard(DownloadWizardData data)
		{
			var wizardModel = new DownloadWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Download";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 550);
			return window;
		}

		/// <summary>
		/// Form shown after a download, built from the download data plus the queued task info for
		/// one revision; it reuses the "Download" caption.
		/// </summary>
		public static Form CreatePostDownloadActionsForm(DownloadWizardData data, SharedLocalBLL.Downloading.QueuedTaskInfo revisionInfo)
		{
			var wizardModel = new DownloadPostActionsFormModel(data, revisionInfo);
			var window = new WindowHost( wizardModel );
			window.Text = "Download";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 550);
			return window;
		}

		/// <summary>
		/// Restore counterpart of the post-download form, taking the restore data and one queued
		/// revision task.
		/// </summary>
		public static Form CreatePostRestoreActionsForm(RestoreWizardData data, SharedLocalBLL.Downloading.QueuedTaskInfo revisionInfo)
		{
			var wizardModel = new RestorePostActionsFormModel(data, revisionInfo);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Restore post actions";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 550);
			return window;
		}


		/// <summary>
		/// Tabbed rather than step-based: the options model goes into TabbedDialogHost, resizable
		/// with a 500x560 floor.
		/// </summary>
		public static Form CreateRestoringOptionsDialog(RestoreOptionsData data)
		{
			var wizardModel = new RestoreOptionsModel(data);
			var window = new TabbedDialogHost(wizardModel);
			window.Text = "Restore Options";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(500, 560);
			return window;
		}

		/// <summary>
		/// Verify Integrity window differs from the rest: DialogMode is false, it appears in the
		/// taskbar with its own icon and can be minimized, at a fixed 550x300 size.
		/// </summary>
		public static Form CreateVerifyAfterDownloadForm(VerifyAfterDownloadData data)
		{
			// Looks up the icon as an embedded resource by manifest name;
			// GetManifestResourceStream returns null when no resource has that name.
			var icoStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TalreRix.GuiTool.Images.verify_wizard.ico");

			var wizardModel = new VerifyAfterDownloadModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Verify Integrity";
			window.ColorSchema = WizardColorSchema.WhiteWithNavyHeader;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.DialogMode = false;
			window.ShowInTaskbar = true;
			window.ShowIcon = true;
			// Without the embedded icon the window simply gets a null Icon instead of throwing.
			window.Icon = icoStream == null ? null : new System.Drawing.Icon(icoStream);
			window.MaximizeBox = false;
			window.MinimizeBox = true;
			window.Size = new System.Drawing.Size(550, 300);
			return window;
		}

		/// <summary>
		/// Restore Database wizard: resizable with a 700x600 floor.
		/// </summary>
		public static Form CreateRestoreWizard(RestoreWizardData data)
		{
			var wizardModel = new RestoreWizardModel(data);
			WindowHost window = new WindowHost( wizardModel );
			window.Text = "Restore Database";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 600);
			return window;
		}

		/// <summary>
		/// Schedule restore wizard: resizable with a 700x600 floor and a caption written in angle
		/// brackets.
		/// </summary>
		public static Form CreateScheduleRestoreWizard(ScheduleRestoreWizardData data)
		{
			var wizardModel = new ScheduleRestoreWizardModel(data);
			WindowHost window = new WindowHost( wizardModel );
			window.Text = "<Schedule Restore Wizard>";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(700, 600);
			return window;
		}

		/// <summary>
		/// Files backup settings wizard; the caption appends the host of the server's agent, so
		/// data.Server and its Agent must not be null. It is the only wizard here that allows
		/// maximizing.
		/// </summary>
		public static Form CreateFileBackupSettingsWizard(SetupFilesBackupWizardData data)
		{
			var wizardModel = new SetupFilesBackupWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Files Backup Settings - " + data.Server.Agent.Host;
			window.ColorSchema = WizardColorSchema.WhiteWithNavyHeader;
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = true;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(600, 500);
			return window;
		}

		/// <summary>
		/// Download Files wizard: resizable with a 500x370 floor.
		/// </summary>
		public static Form CreateDownloadFilesWizard(DownloadFilesWizardData data)
		{
			var wizardModel = new DownloadFilesWizardModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Download Files";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(500, 370);
			return window;
		}

		/// <summary>
		/// Subscription upgrade wizard on the White scheme, fixed border with a 500x370 floor.
		/// </summary>
		public static Form CreateUpgradeToAzure(UpgrageToAzureData data)
		{
			var wizardModel = new UpgradeToAzureModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Upgrade your subscription";
			window.ColorSchema = WizardColorSchema.White;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(500, 370);
			return window;
		}

		/// <summary>
		/// Run Scheduled Backup wizard on the Normal scheme at a fixed 500x400 size.
		/// </summary>
		public static Form CreateRunScheduleBackupWizard(RunBackupNowData data)
		{
			var wizardModel = new RunScheduledBackupModel(data);
			WindowHost window = new WindowHost(wizardModel);
			window.Text = "Run Scheduled Backup";
			window.ColorSchema = WizardColorSchema.Normal;
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.Size = new System.Drawing.Size(500, 400);
			return window;
		}

		/// <summary>
		/// Tabbed details dialog for one restored revision: the query executor, target database id,
		/// file name and revision id are first wrapped into RevRestoringLogData, which feeds the
		/// model and then TabbedDialogHost, resizable with a 500x560 floor.
		/// </summary>
		public static Form CreateRestoredRevisionDetailsForm(SharedLocalBLL.IServiceManager_10 queryExecutor, int targetDatabaseId, string filename, Guid revisionId)
		{
			var logData = new RevRestoringLogData(queryExecutor, targetDatabaseId, filename, revisionId);
			var wizardModel = new RevRestoringDetailsModel(logData);
			var window = new TabbedDialogHost(wizardModel);
			window.Text = "Restoring Details";
			window.FormBorderStyle = FormBorderStyle.Sizable;
			window.StartPosition = FormStartPosition.CenterParent;
			window.ShowInTaskbar = false;
			window.ShowIcon = false;
			window.MaximizeBox = false;
			window.MinimizeBox = false;
			window.MinimumSize = new System.Drawing.Size(500, 560);
			return window;
		}
	}
}
