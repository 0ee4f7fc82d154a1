/*
 * Delegate type for handlers that take a sender and an iGCurCellChangeRequestEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCurCellChangeRequestEventHandler(object sender, iGCurCellChangeRequestEventArgs e);
}
