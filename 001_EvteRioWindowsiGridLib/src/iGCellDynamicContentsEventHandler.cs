/*
 * Delegate type for handlers that take a sender and an iGCellDynamicContentsEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCellDynamicContentsEventHandler(object sender, iGCellDynamicContentsEventArgs e);
}
