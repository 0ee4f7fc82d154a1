using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.DownloadFiles;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.GuiTool.Wizards.SetupFilesBackup;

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
		/// Title includes the agent host, so data.Server.Agent must be set before calling.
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
	}
}
