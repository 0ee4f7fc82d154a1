/*
 * Builds the two-page run-backup wizard. It registers the databases page and the settings page
 * under their Key values, and both pages and their views share one RunBackupNowData.
 */
using TalreRix.GuiTool.Wizards.RunScheduledBackup.Models;
using TalreRix.GuiTool.Wizards.RunScheduledBackup.Views;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup
{
	internal class RunScheduledBackupModel : WizardModelBase
	{
		private readonly RunBackupNowData _Data;

		public RunScheduledBackupModel(RunBackupNowData data)
		{
			this._Data = data;
		}

		protected override void FillPages()
		{
			Pages.Clear();

			WizardPageBaseModel model;

			model = new DatabasesModel(_Data, new DatabasesView(_Data));
			Pages.Add(model.Key, model);

			model = new SettingsModel(_Data, new SettingsView(_Data));
			Pages.Add(model.Key, model);
		}
	}
}
