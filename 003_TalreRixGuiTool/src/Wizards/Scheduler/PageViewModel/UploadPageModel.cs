using TalreRix.GuiTool.Wizards.Scheduler.PageView;
using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	/// <summary>
	/// Uploads of the schedule's backups; the plan's UploadBackup gate decides whether any.
	/// </summary>
	internal class UploadPageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;

		public UploadPageModel(ScheduleWizardData data, UploadPageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Upload"; } }
		public override string Description { get { return "Specify where the backups are uploaded."; } }
		public override int Key { get { return WizardPage.Upload.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.RunScript.GetHashCode(); } }
		public override int NextPageKey { get { return WizardPage.Options.GetHashCode(); } }

		public override void Load(IWizardInformer informer)
		{
			((UploadPageView)Content).InfoText = _Data.SqlServerActor.Agent.Features.CanDo(QuotaCanDo.UploadBackup)
				? "The backups are kept in the destination folder; no upload location is set for them."
				: "Your subscription plan does not allow to upload backups to the cloud storage.";
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}
	}
}
