/*
 * Adds progress display, hiding, navigation refresh and message-box content to IInformer.
 */
namespace TalreRix.GuiTool.Wizards
{
	public interface IWizardInformer : IInformer
	{
		void ShowProgress(string text);
		void ShowProgress();
		
		void HideInformer();
		void UpdateNavigations();

		void Show(MessageBoxContent message);
	}
}
