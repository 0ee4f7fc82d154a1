/*
 * Three outcomes; a default-initialised value is Success, the first member.
 */
namespace TalreRix.GuiTool.Engine
{
	public enum DeferredResult
	{
		Success,
		Fail,
		Deferred
	}
}
