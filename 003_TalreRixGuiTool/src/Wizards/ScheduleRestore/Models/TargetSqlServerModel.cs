/*
 * Schedule-restore page for the name of the target database. Its check requires that a name was
 * entered.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	internal class TargetSqlServerModel : ScheduleRestorePageModel
	{
		public TargetSqlServerModel(ScheduleRestoreWizardData data, TargetSqlServerView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Target Database"; } }
		public override string Description { get { return "Choose the name of the database each backup is restored into."; } }
		public override int Key { get { return (int)WizardPage.TargetSqlServer; } }
		/// <summary>
		/// The previous page is whichever source page SourcePageKey gives, so Back returns to the
		/// page the user came from.
		/// </summary>
		public override int PrevPageKey { get { return SourcePageKey; } }
		public override int NextPageKey { get { return (int)WizardPage.RestoreSettings; } }

		protected override string CheckPage()
		{
			return string.IsNullOrEmpty(_Data.Parameters.Target.Database) ? "Please specify the name of the target database." : null;
		}
	}
}
