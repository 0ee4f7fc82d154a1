/*
 * Delegate type for handlers that take a sender and an iGRequestCellToolTipTextEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGRequestCellToolTipTextEventHandler(object sender, iGRequestCellToolTipTextEventArgs e);
}
