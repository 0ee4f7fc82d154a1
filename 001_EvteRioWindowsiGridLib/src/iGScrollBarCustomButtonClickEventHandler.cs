/*
 * Delegate type for handlers that take a sender and an iGScrollBarCustomButtonClickEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGScrollBarCustomButtonClickEventHandler(object sender, iGScrollBarCustomButtonClickEventArgs e);
}
