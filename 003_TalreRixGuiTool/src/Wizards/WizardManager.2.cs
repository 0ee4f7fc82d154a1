using TalreRix.GuiTool.Wizards.Scheduler;
using TalreRix.GuiTool.Wizards.RunScheduledBackup;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.GuiTool.Forms.DownloadManager;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.TabbedDialogs;
using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// The register and delete entries of WizardManager, built while the rest of it waits for its
	/// wizards (WizardManager.cs is in the Compile Remove list); they join it when it builds.
	/// </summary>
	partial class WizardManager
	{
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

		// Restore (issue 14).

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

		// Backup now (issue 11).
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

		// Schedule backups (issue 13)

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

		// Download (issue 15).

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

		public static Form CreateVerifyAfterDownloadForm(VerifyAfterDownloadData data)
		{
			// Returns null when the embedded icon resource is absent; the window then gets no icon
			// instead of throwing.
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
			window.Icon = icoStream == null ? null : new System.Drawing.Icon(icoStream);
			window.MaximizeBox = false;
			window.MinimizeBox = true;
			window.Size = new System.Drawing.Size(550, 300);
			return window;
		}
	}
}
