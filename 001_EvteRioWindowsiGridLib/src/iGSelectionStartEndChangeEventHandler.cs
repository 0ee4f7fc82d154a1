/*
 * Event handler signature taking the sender and a memberless selection start-or-end argument.
 */
namespace EvteRio.Windows.iGridLib
{
	public delegate void iGSelectionStartEndChangeEventHandler(object sender, iGSelectionStartEndChangeEventArgs e);
}
