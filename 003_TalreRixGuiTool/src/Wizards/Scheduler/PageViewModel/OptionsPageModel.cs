/*
 * Wizard page for the schedule's options between Upload and Credentials. It holds no wizard data
 * itself because the view writes the enabled flag directly, so Validate always passes.
 */
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	internal class OptionsPageModel : WizardPageBaseModel
	{
		public OptionsPageModel(OptionsPageView content)
			: base(content)
		{
		}

		public override string Title { get { return "Options"; } }
		public override string Description { get { return "Specify the schedule's options."; } }
		public override int Key { get { return WizardPage.Options.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.Upload.GetHashCode(); } }
		public override int NextPageKey { get { return WizardPage.Credentials.GetHashCode(); } }

		public override void Load(IWizardInformer informer)
		{
			((OptionsPageView)Content).UpdateView();
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}
	}
}
