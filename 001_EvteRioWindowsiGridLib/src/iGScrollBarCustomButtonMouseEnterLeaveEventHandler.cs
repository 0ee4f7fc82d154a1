/*
 * Delegate type for handlers that take a sender and an
 * iGScrollBarCustomButtonMouseEnterLeaveEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGScrollBarCustomButtonMouseEnterLeaveEventHandler(object sender, iGScrollBarCustomButtonMouseEnterLeaveEventArgs e);
}
