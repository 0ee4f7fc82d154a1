/*
 * Delegate type for handlers that take a sender and an iGCustomGroupValueEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCustomGroupValueEventHandler(object sender, iGCustomGroupValueEventArgs e);
}
