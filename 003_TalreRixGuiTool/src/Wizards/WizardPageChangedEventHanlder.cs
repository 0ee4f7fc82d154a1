/*
 * Delegate for page-change handlers that takes only the event arguments, with no sender.
 */
namespace TalreRix.GuiTool.Wizards
{
	public delegate void WizardPageChangedEventHanlder(WizardPageChangedEventArgs e);
}
