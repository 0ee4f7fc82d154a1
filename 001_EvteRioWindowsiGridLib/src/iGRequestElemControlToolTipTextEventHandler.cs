/*
 * Delegate type for handlers that take a sender and an iGRequestElemControlToolTipTextEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGRequestElemControlToolTipTextEventHandler(object sender, iGRequestElemControlToolTipTextEventArgs e);
}
