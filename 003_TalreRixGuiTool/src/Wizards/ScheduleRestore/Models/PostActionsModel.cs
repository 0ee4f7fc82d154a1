/*
 * Schedule-restore page between the restore settings and the summary. It adds no check or action,
 * only its title and neighbours.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	internal class PostActionsModel : ScheduleRestorePageModel
	{
		public PostActionsModel(ScheduleRestoreWizardData data, PostActionsView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Post Actions"; } }
		public override string Description { get { return "What should follow each restore?"; } }
		public override int Key { get { return (int)WizardPage.PostActions; } }
		public override int PrevPageKey { get { return (int)WizardPage.RestoreSettings; } }
		public override int NextPageKey { get { return (int)WizardPage.Summary; } }
	}
}
