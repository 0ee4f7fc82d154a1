using TalreRix.GuiTool.Wizards.Scheduler.PageView;
using TalreRix.GuiTool.Wizards.Scheduler.PageViewModel;

namespace TalreRix.GuiTool.Wizards.Scheduler
{
	/// <summary>
	/// The Schedule Backup wizard: the pages of WizardPage in their order, over one
	/// ScheduleWizardData; the last page's Finish saves the schedule.
	/// </summary>
	internal class ScheduleWizardModel : WizardModelBase
	{
		private readonly ScheduleWizardData _Data;

		public ScheduleWizardModel(ScheduleWizardData data)
		{
			_Data = data;
		}

		protected override void FillPages()
		{
			Pages.Clear();
			var pages = new WizardPageBaseModel[]
			{
				new DatabasesPageModel(_Data, new DatabasesPageView(_Data)),
				new SchedulePageModel(_Data, new SchedulePageView(_Data)),
				new DestinationPageModel(_Data, new DestinationPageView(_Data)),
				new RunScriptPageModel(_Data, new RunScriptPageView(_Data)),
				new UploadPageModel(_Data, new UploadPageView(_Data)),
				new OptionsPageModel(new OptionsPageView(_Data)),
				new CredentialsPageModel(_Data, new CredentialsPageView(_Data)),
				new NotificationsPageModel(_Data, new LastPageView(_Data))
			};
			foreach (var page in pages)
				Pages.Add(page.Key, page);
		}
	}
}
