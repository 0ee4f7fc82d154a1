/*
 * Trial and subscription states for the nag screen; the default is Unknown.
 */
namespace TalreRix.GuiTool.Forms.NagScreen
{
	public enum NagScreenMode
	{
		Unknown,
		TrialIsActive,
		TrialIsOver,
		SubscriptionWillBeOverSoon,
		SubscriptionIsOver
	}
}
