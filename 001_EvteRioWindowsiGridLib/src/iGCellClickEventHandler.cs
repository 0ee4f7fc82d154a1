/*
 * Delegate type for handlers that take a sender and an iGCellClickEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCellClickEventHandler(object sender, iGCellClickEventArgs e);
}
