/*
 * Delegate type for handlers that take a sender and an
 * iGScrollBarCustomButtonMouseDownUpEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGScrollBarCustomButtonMouseDownUpEventHandler(object sender, iGScrollBarCustomButtonMouseDownUpEventArgs e);
}
