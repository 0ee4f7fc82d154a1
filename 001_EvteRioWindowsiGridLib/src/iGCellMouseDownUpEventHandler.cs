/*
 * Delegate type for handlers that take a sender and an iGCellMouseDownUpEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCellMouseDownUpEventHandler(object sender, iGCellMouseDownUpEventArgs e);
}
