/*
 * Schedule-restore page for choosing where the agent looks for new backups.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	internal class SourceTypeModel : ScheduleRestorePageModel
	{
		public SourceTypeModel(ScheduleRestoreWizardData data, SourceTypeView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Backup Source"; } }
		public override string Description { get { return "Where should the agent look for new backups?"; } }
		public override int Key { get { return (int)WizardPage.RevisionSourceType; } }
		public override int PrevPageKey { get { return (int)WizardPage.Scenario; } }
		/// <summary>
		/// SourcePageKey is also the previous page of TargetSqlServerModel, so going forward and
		/// going back reach the same source page.
		/// </summary>
		public override int NextPageKey { get { return SourcePageKey; } }
	}
}
