/*
 * Schedule-restore page for how each backup is restored. Its check asks the shared
 * RestoringSettings to validate the advanced options.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	internal class RestoreSettingsModel : ScheduleRestorePageModel
	{
		public RestoreSettingsModel(ScheduleRestoreWizardData data, RestoreSettingsView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Restore Options"; } }
		public override string Description { get { return "Choose how each backup is restored."; } }
		public override int Key { get { return (int)WizardPage.RestoreSettings; } }
		public override int PrevPageKey { get { return (int)WizardPage.TargetSqlServer; } }
		public override int NextPageKey { get { return (int)WizardPage.PostActions; } }

		protected override string CheckPage()
		{
			string message = _Data.Parameters.RestoringSettings.ValidateAdvancedOptions();
			// An empty message is turned into null, so only real text is returned as a problem.
			return string.IsNullOrEmpty(message) ? null : message;
		}
	}
}
