/*
 * Delegate type for handlers that take a sender and an iGCellMouseEnterLeaveEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCellMouseEnterLeaveEventHandler(object sender, iGCellMouseEnterLeaveEventArgs e);
}
