/*
 * Last page of the schedule-restore wizard. Each time it loads, it shows the summary built from
 * the shared data. Finish saves the task through the wizard data and stays on the page with the
 * error if the save fails.
 */
using TalreRix.GuiTool.UserControls;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	/// <summary>
	/// What the task will do; Finish has the agent keep it.
	/// </summary>
	internal class SummaryModel : WizardPageBaseModel
	{
		private readonly ScheduleRestoreWizardData _Data;
		private readonly ConfirmStepControl _Content;

		public SummaryModel(ScheduleRestoreWizardData data, ConfirmStepControl content)
			: base(content)
		{
			_Data = data;
			_Content = content;
		}

		public override string Title { get { return "Confirmation"; } }
		public override string Description { get { return "Please review the Summary and click Finish."; } }
		public override int Key { get { return (int)WizardPage.Summary; } }
		public override int PrevPageKey { get { return (int)WizardPage.PostActions; } }
		public override int NextPageKey { get { return -1; } }
		public override string ButtonNextText { get { return "&Finish"; } }
		public override bool HasAction { get { return true; } }

		public override void Load(IWizardInformer informer)
		{
			_Content.SetSummaryText(_Data.BuildSummaryInfo());
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			// Nothing on this page can be invalid; problems surface only from Save.
			return true;
		}

		public override bool ExecuteAction(IWizardInformer informer)
		{
			// Only a null result means the task was saved. Any other value, even empty text, is
			// shown as an error.
			var error = _Data.Save();
			if (error == null)
				return true;
			informer.ShowError(error);
			return false;
		}
	}
}
