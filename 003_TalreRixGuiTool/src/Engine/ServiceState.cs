/*
 * Service states; zero is NotRunning, so a default-initialised value means not running, and
 * NotInstalled is -1.
 */
namespace TalreRix.GuiTool.Engine
{
	public enum ServiceState
	{
		Running       = 1,
		NotRunning    = 0,
		NotInstalled  = -1        
	}
}
