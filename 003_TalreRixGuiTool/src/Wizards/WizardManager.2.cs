using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Activation;
using TalreRix.GuiTool.Wizards.Deactivation;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.GuiTool.Wizards.UpgradeToAzure;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.ScheduleRestore;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;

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

		/// <summary>
		/// Builds the activation wizard as a fixed 600x460 white dialog; the master email is copied
		/// from the agent list store into the data before the model is created, so the model sees
		/// it from the start.
		/// </summary>
		public static Form CreateActivateWizard(ActivateWizardData data, AgentWrapper agent)
		{
			// Overwrites any email the caller put in the data, so the stored master email always
			// wins.
			data.MasterEmail = AgentListStore.MasterEmail;

			// The model talks to the agent only through its query executor, never through the
			// wrapper itself.
			var wizardModel = new ActivateWizardModel(data, agent.QueryExecutor);
			var window = new WindowHost(wizardModel);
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
		/// Deactivation wraps the environment and agent in its own data object, so callers pass no
		/// prepared data.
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

		// Download (issue 15).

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

		// Scheduled restore (issue 16).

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
	}
}
