/*
 * A wizard page identified by an integer Key that also names its previous and next page keys, with
 * loading, saving, cancelling, validation and an optional action; IWizardPageUI supplies its
 * content, texts, button states and special button.
 */
using System.Threading;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards
{
	public interface IWizardPage : IWizardPageUI
	{
		int Key { get; }
		int PrevPageKey { get; }
		int NextPageKey { get; }

		void Load(IWizardInformer informer);
		Thread LoadThread { get; }

		bool LongLoad { get; }

		void Save();
		void Cancel();

		bool Validate(IWizardInformer informer);

		bool HasAction { get; }
		bool ExecuteAction(IWizardInformer informer);
	}

	public interface IWizardPageUI
	{
		UserControl Content { get; }

		WizardModelBase WizardModel { get; set; }

		string Title { get; }
		string Description { get; }

		string ButtonBackText { get; }
		bool ButtonBackVisible { get; }

		string ButtonNextText { get; }
		bool ButtonNextVisible { get; }
		bool ButtonNextEnabled { get; }

		string ButtonCancelText { get; }
		bool ButtonCancelVisible { get; }

		SpecialButtonDesc SpecialButton { get; }
	}
}
