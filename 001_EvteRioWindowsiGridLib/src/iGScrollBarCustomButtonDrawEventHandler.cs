/*
 * Delegate type for handlers that take a sender and an iGScrollBarCustomButtonDrawEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGScrollBarCustomButtonDrawEventHandler(object sender, iGScrollBarCustomButtonDrawEventArgs e);
}
