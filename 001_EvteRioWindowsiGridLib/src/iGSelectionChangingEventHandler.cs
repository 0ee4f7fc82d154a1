/*
 * Event handler signature taking the sender and an argument object without members.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGSelectionChangingEventHandler(object sender, iGSelectionChangingEventArgs e);
}
