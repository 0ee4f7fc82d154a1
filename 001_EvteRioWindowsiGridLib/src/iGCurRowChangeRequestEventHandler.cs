/*
 * Delegate type for handlers that take a sender and an iGCurRowChangeRequestEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCurRowChangeRequestEventHandler(object sender, iGCurRowChangeRequestEventArgs e);
}
