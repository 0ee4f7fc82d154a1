/*
 * Delegate type for handlers that take a sender and an iGColHdrMouseEnterLeaveEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGColHdrMouseEnterLeaveEventHandler(object sender, iGColHdrMouseEnterLeaveEventArgs e);
}
