/*
 * Delegate type for handlers that take a sender and an iGScrollBarCustomButtonMouseMoveEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGScrollBarCustomButtonMouseMoveEventHandler(object sender, iGScrollBarCustomButtonMouseMoveEventArgs e);
}
