/*
 * Delegate type for handlers that take a sender and an iGCustomDrawCellGetWidthEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCustomDrawCellGetWidthEventHandler(object sender, iGCustomDrawCellGetWidthEventArgs e);
}
