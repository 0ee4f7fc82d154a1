/*
 * Update-check intervals; every value except OnStart equals a day count.
 */
namespace TalreRix.GuiTool.CheckUpdates
{
	public enum ECheckUpdateFrequency
	{
		OnStart  = 0,
		Daily    = 1,
		Weekly   = 7,
		Biweekly = 14,
		Monthly  = 30,
	}
}
