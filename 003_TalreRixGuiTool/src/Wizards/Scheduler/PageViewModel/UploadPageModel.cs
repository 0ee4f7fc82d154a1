/*
 * Loads the agent's upload locations off the GUI thread, shows any query error through the
 * informer, and stores the result in the shared wizard data, with an empty array in place of null.
 * It then picks one of three messages from the plan's UploadBackup feature and the number of
 * locations. It hands that text and the feature flag to the view on the GUI thread, and only after
 * that finishes the base load. The page never blocks navigation.
 */
using TalreRix.GuiTool.Utils;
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

		/// <summary>
		/// The agent's upload locations are read off the GUI thread.
		/// </summary>
		public override bool LongLoad { get { return true; } }

		public override void Load(IWizardInformer informer)
		{
			var locations = _Data.QueryExecutor.GetUploadLocations();
			if (!string.IsNullOrEmpty(locations.Error))
				informer.ShowError(locations.Error);
			// Null becomes an empty array, so the Length check below and later readers of
			// UploadLocations never see null.
			_Data.UploadLocations = locations.Value ?? new SharedLocalBLL.DAL.UploadLocationInfo[0];
			bool canUpload = _Data.SqlServerActor.Agent.Features.CanDo(QuotaCanDo.UploadBackup);
			// The plan gate is checked first, so a plan without uploads gets its message even when
			// locations exist.
			string info = !canUpload ? "Your subscription plan does not allow to upload backups to the cloud storage."
				: _Data.UploadLocations.Length == 0 ? "The agent has no upload locations: the backups are kept in the destination folder."
				: "Each backup is uploaded to the checked locations.";
			// UpdateView and base.Load run together inside Invoke, in that order, because this
			// method runs off the GUI thread and may not touch the controls directly.
			ThreadGuiWorker.Invoke(ParentForm, () =>
			{
				((UploadPageView)Content).UpdateView(info, canUpload);
				base.Load(informer);
			});
		}

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}
	}
}
