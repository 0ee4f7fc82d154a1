/*
 * Delegate type for handlers that take a sender and an iGCellMouseMoveEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCellMouseMoveEventHandler(object sender, iGCellMouseMoveEventArgs e);
}
