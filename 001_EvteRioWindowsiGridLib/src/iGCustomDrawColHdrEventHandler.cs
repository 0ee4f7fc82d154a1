/*
 * Delegate type for handlers that take a sender and an iGCustomDrawColHdrEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCustomDrawColHdrEventHandler(object sender, iGCustomDrawColHdrEventArgs e);
}
