/*
 * Delegate type for handlers that take a sender and an iGRequestColHdrToolTipTextEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGRequestColHdrToolTipTextEventHandler(object sender, iGRequestColHdrToolTipTextEventArgs e);
}
