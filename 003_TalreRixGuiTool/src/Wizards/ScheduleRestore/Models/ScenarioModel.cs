/*
 * First page of the schedule-restore wizard, which sets when the task runs. Its check needs a
 * measure whenever a repeat frequency is set.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	internal class ScenarioModel : ScheduleRestorePageModel
	{
		public ScenarioModel(ScheduleRestoreWizardData data, ScenarioView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Schedule"; } }
		public override string Description { get { return "When should the agent look for new backups and restore them?"; } }
		public override int Key { get { return (int)WizardPage.Scenario; } }
		/// <summary>
		/// -1 means no page comes before this one.
		/// </summary>
		public override int PrevPageKey { get { return -1; } }
		public override int NextPageKey { get { return (int)WizardPage.RevisionSourceType; } }

		protected override string CheckPage()
		{
			// For example, Frequency 3 with Measure -1 gives the message. Frequency 0, which means
			// once a day, passes whatever the measure.
			return _Data.Parameters.Frequency > 0 && _Data.Parameters.Measure < 0 ? "Please choose the measure of the frequency." : null;
		}
	}
}
