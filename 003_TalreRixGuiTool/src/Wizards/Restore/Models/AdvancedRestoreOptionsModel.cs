/*
 * Wizard page between the basic restore options and the post actions. Validate asks the shared
 * RestoringSettings to check the advanced options. It shows any message it gets back and keeps the
 * wizard on this page.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// The recovery state the database is left in, its standby file, replication and access.
	/// </summary>
	internal class AdvancedRestoreOptionsModel : WizardPageBaseModel
	{
		private readonly RestoreWizardData _Data;

		public AdvancedRestoreOptionsModel(RestoreWizardData data, AdvandedRestoreOptionsView view)
			: base(view)
		{
			_Data = data;
		}

		public override string Title { get { return "Advanced restore options"; } }
		public override string Description { get { return "Specify the state the restored database is left in."; } }
		public override int Key { get { return (int)WizardPage.AdvancedRestoreOptions; } }
		public override int PrevPageKey { get { return (int)WizardPage.BasicRestoreOptions; } }
		public override int NextPageKey { get { return (int)WizardPage.PostActions; } }

		public override bool Validate(IWizardInformer informer)
		{
			var message = _Data.RestoringSettings.ValidateAdvancedOptions();
			// A non-empty message means the options are not valid. It is shown as information, not
			// as an error.
			if (!string.IsNullOrEmpty(message))
			{
				informer.ShowInformation(message);
				return false;
			}
			return true;
		}
	}
}
