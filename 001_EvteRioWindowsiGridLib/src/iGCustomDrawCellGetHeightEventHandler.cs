/*
 * Delegate type for handlers that take a sender and an iGCustomDrawCellGetHeightEventArgs.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGCustomDrawCellGetHeightEventHandler(object sender, iGCustomDrawCellGetHeightEventArgs e);
}
