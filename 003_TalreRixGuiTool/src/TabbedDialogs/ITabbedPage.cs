/*
 * Contract for a page in a tabbed dialog: its title, description and content control, validation
 * and loading through an IWizardInformer, and the text and state of its OK, Cancel and extra
 * buttons.
 */
using TalreRix.GuiTool.Wizards;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs
{
	interface ITabbedPage
	{
		string Title { get; }
		string Description { get; }
        Control Content { get; set; }

		#region Validation and Loading

		bool Validate(IWizardInformer informer);

		bool LongLoad { get; }
		void Load(IWizardInformer informer);

		#endregion

		#region Buttons' info

		string ButtonOkText { get; }
		bool ButtonOkVisible { get; }
		bool ButtonOkEnabled { get; }

		string ButtonCancelText { get; }
		bool ButtonCancelVisible { get; }

		ButtonDescription[] AdditionalButtons { get; }
		void AdditionalButtonClicked(Button button);

		#endregion
	}
}
