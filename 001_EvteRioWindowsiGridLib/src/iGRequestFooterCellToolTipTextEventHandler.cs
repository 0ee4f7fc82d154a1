/*
 * Delegate type for handlers that take a sender and an iGRequestFooterCellToolTipTextEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGRequestFooterCellToolTipTextEventHandler(object sender, iGRequestFooterCellToolTipTextEventArgs e);
}
