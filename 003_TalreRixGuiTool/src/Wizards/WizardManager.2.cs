using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.Converter;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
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

		// Convert (issue 17).

		/// <summary>
		/// Convert wizard is resizable but has no maximize box; the parent form is handed to the
		/// data after the window is fully set up.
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
			
			// Must run after the window exists, since the data needs the real host form as its
			// parent.
			data.SetParentForm(window);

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
	}
}
