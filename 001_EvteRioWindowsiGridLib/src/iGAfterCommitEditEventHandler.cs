/*
 * Delegate type for handlers that take a sender and an iGAfterCommitEditEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGAfterCommitEditEventHandler(object sender, iGAfterCommitEditEventArgs e);
}
