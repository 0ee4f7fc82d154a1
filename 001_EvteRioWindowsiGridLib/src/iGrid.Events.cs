using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

#pragma warning disable 618

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// Represents the iGrid grid control. Allows you to display and edit tabular data.
	/// </summary>
	public partial class iGrid : Control, ISupportInitialize
	{
        /// <summary>
        /// Occurs when the mouse pointer is over a custom button of the vertical scroll bar and a mouse button is released.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer is over a custom button of the vertical scroll bar and a mouse button is released.")]
        public event iGScrollBarCustomButtonMouseDownUpEventHandler VScrollBarCustomButtonMouseUp
        {
            // Explicit accessors replace the compiler's thread-safe event logic, so adding and
            // removing here is not atomic. Subscribe and unsubscribe on the UI thread that owns
            // the control. Combining a null handler leaves the list unchanged.
            add { fVScrollBarCustomButtonMouseUp += value; }
            // Removal drops only the last matching occurrence, so a handler added twice runs once
            // until it is removed a second time. Removing a handler that was never added does
            // nothing. Removing the only handler leaves the list null rather than empty.
            remove { fVScrollBarCustomButtonMouseUp -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters a custom button of the vertical scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer enters a custom button of the vertical scroll bar.")]
        public event iGScrollBarCustomButtonMouseEnterLeaveEventHandler VScrollBarCustomButtonMouseEnter
        {
            // Enter and Leave share one handler type, so a single method can serve both. It cannot
            // tell from the delegate type which of the two events invoked it.
            add { fVScrollBarCustomButtonMouseEnter += value; }
            remove { fVScrollBarCustomButtonMouseEnter -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer leaves a custom button of the vertical scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer leaves a custom button of the vertical scroll bar.")]
        public event iGScrollBarCustomButtonMouseEnterLeaveEventHandler VScrollBarCustomButtonMouseLeave
        {
            // This list is kept apart from the Enter list, so removing a handler from one event
            // never affects the other, even when the same method is on both.
            add { fVScrollBarCustomButtonMouseLeave += value; }
            remove { fVScrollBarCustomButtonMouseLeave -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer moves over a custom button of the vertical scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer moves over a custom button of the vertical scroll bar.")]
        public event iGScrollBarCustomButtonMouseMoveEventHandler VScrollBarCustomButtonMouseMove
        {
            // Move handlers may be invoked often while the pointer is over a button, so keep them
            // short.
            add { fVScrollBarCustomButtonMouseMove += value; }
            remove { fVScrollBarCustomButtonMouseMove -= value; }
        }
        /// <summary>
        /// Occurs when a custom button of the vertical scroll bar is clicked.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when a custom button of the vertical scroll bar is clicked.")]
        public event iGScrollBarCustomButtonClickEventHandler VScrollBarCustomButtonClick
        {
            // Click is a separate list from MouseUp. Subscribing to both means both handlers must
            // be written to run for the same release.
            add { fVScrollBarCustomButtonClick += value; }
            remove { fVScrollBarCustomButtonClick -= value; }
        }

        /// <summary>
        /// Occurs when the foreground of a custom button of the horizontal scroll bar is redrawn.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the foreground of a custom button of the horizontal scroll bar is redrawn.")]
        public event iGScrollBarCustomButtonDrawEventHandler HScrollBarCustomButtonDrawForeground
        {
            // Foreground and background drawing share one handler type but keep separate lists. A
            // method added to both must cope with being called for each.
            add { fHScrollBarCustomButtonDrawForeground += value; }
            remove { fHScrollBarCustomButtonDrawForeground -= value; }
        }
        /// <summary>
        /// Occurs when the background of a custom button of the horizontal scroll bar is redrawn.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the background of a custom button of the horizontal scroll bar is redrawn.")]
        public event iGScrollBarCustomButtonDrawEventHandler HScrollBarCustomButtonDrawBackground
        {
            // Adding a handler here does not add it to the foreground list; each event must be
            // subscribed on its own.
            add { fHScrollBarCustomButtonDrawBackground += value; }
            remove { fHScrollBarCustomButtonDrawBackground -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer is over a custom button of the horizontal scroll bar and a mouse button is pressed.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer is over a custom button of the horizontal scroll bar and a mouse button is pressed.")]
        public event iGScrollBarCustomButtonMouseDownUpEventHandler HScrollBarCustomButtonMouseDown
        {
            // MouseDown and MouseUp use the same handler type. A shared method must take its
            // meaning from the event it was attached to, not from its signature.
            add { fHScrollBarCustomButtonMouseDown += value; }
            remove { fHScrollBarCustomButtonMouseDown -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer is over a custom button of the horizontal scroll bar and a mouse button is released.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer is over a custom button of the horizontal scroll bar and a mouse button is released.")]
        public event iGScrollBarCustomButtonMouseDownUpEventHandler HScrollBarCustomButtonMouseUp
        {
            // This list is kept apart from the vertical scroll bar's MouseUp list, so horizontal
            // and vertical buttons need their own subscriptions.
            add { fHScrollBarCustomButtonMouseUp += value; }
            remove { fHScrollBarCustomButtonMouseUp -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters a custom button of the horizontal scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer enters a custom button of the horizontal scroll bar.")]
        public event iGScrollBarCustomButtonMouseEnterLeaveEventHandler HScrollBarCustomButtonMouseEnter
        {
            // Same pattern as the vertical Enter event, but with its own list.
            add { fHScrollBarCustomButtonMouseEnter += value; }
            remove { fHScrollBarCustomButtonMouseEnter -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer leaves a custom button of the horizontal scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer leaves a custom button of the horizontal scroll bar.")]
        public event iGScrollBarCustomButtonMouseEnterLeaveEventHandler HScrollBarCustomButtonMouseLeave
        {
            // Removing a handler from this event leaves the horizontal Enter subscription in
            // place.
            add { fHScrollBarCustomButtonMouseLeave += value; }
            remove { fHScrollBarCustomButtonMouseLeave -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer moves over a custom button of the horizontal scroll bar.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when the mouse pointer moves over a custom button of the horizontal scroll bar.")]
        public event iGScrollBarCustomButtonMouseMoveEventHandler HScrollBarCustomButtonMouseMove
        {
            // Same non-atomic add and remove as the other accessors. Keep changes on the UI
            // thread.
            add { fHScrollBarCustomButtonMouseMove += value; }
            remove { fHScrollBarCustomButtonMouseMove -= value; }
        }
        /// <summary>
        /// Occurs when a custom button of the horizontal scroll bar is clicked.
        /// </summary>
        [Category("Scroll Bars"), Description("Occurs when a custom button of the horizontal scroll bar is clicked.")]
        public event iGScrollBarCustomButtonClickEventHandler HScrollBarCustomButtonClick
        {
            // This list is kept apart from the horizontal MouseUp list. Both may be subscribed at
            // once.
            add { fHScrollBarCustomButtonClick += value; }
            remove { fHScrollBarCustomButtonClick -= value; }
        }

        /// <summary>
        /// Occurs when iGrid needs to get the text and image which are displayed in a cell. Use this event 
        /// to dynamically specify them.
        /// </summary>
        [Category("Cell Appearance"), Description("Occurs when iGrid needs to get the text and image which are displayed in a cell. Use this event to dynamically specify them.")]
        public event iGCellDynamicContentsEventHandler CellDynamicContents
        {
            // Contents are requested whenever the grid needs them, so a handler should return
            // quickly and produce the same result for the same cell.
            add { fCellDynamicContents += value; }
            remove { fCellDynamicContents -= value; }
        }
        /// <summary>
        /// Occurs when the grid needs the width enough to display the contents of a custom draw cell 
		/// without clipping.
        /// </summary>
        [Category("Cell Appearance"), Description("Occurs when the grid needs the width enough to display the contents of a custom draw cell without clipping.")]
        public event iGCustomDrawCellGetWidthEventHandler CustomDrawCellGetWidth
        {
            // Width and height are requested through separate events. A custom draw cell that
            // needs exact sizing should have handlers on both.
            add { fCustomDrawCellGetWidth += value; }
            remove { fCustomDrawCellGetWidth -= value; }
        }
        /// <summary>
        /// Occurs when the grid needs the height enough to display the contents of a custom draw cell 
		/// without clipping.
        /// </summary>
        [Category("Cell Appearance"), Description("Occurs when the grid needs the height enough to display the contents of a custom draw cell without clipping.")]
        public event iGCustomDrawCellGetHeightEventHandler CustomDrawCellGetHeight
        {
            // Kept apart from the width list, so removing the width handler leaves this one in
            // place.
            add { fCustomDrawCellGetHeight += value; }
            remove { fCustomDrawCellGetHeight -= value; }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters a cell, and iGrid is determining whether a tool tip 
		/// should be displayed for this cell.
        /// </summary>
        [Category("ToolTips"), Description("Occurs when the mouse pointer enters a cell, and iGrid is determining whether a tool tip should be displayed for this cell.")]
        public event iGRequestCellToolTipTextEventHandler RequestCellToolTipText
        {
            // The cell, column header and footer tooltip events each have their own list.
            // Subscribing to one supplies no text for the others.
            add { fRequestCellToolTipText += value; }
            remove { fRequestCellToolTipText -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters a column header, and iGrid is determining whether a tool 
		/// tip should be displayed for this column header.
        /// </summary>
        [Category("ToolTips"), Description("Occurs when the mouse pointer enters a column header, and iGrid is determining whether a tool tip should be displayed for this column header.")]
        public event iGRequestColHdrToolTipTextEventHandler RequestColHdrToolTipText
        {
            // Kept apart from the cell tooltip list, even though both are requested when the
            // pointer enters an element.
            add { fRequestColHdrToolTipText += value; }
            remove { fRequestColHdrToolTipText -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters a footer cell, and iGrid is determining whether
		/// a tool tip should be displayed for this cell.
        /// </summary>
        [Category("ToolTips"), Description("Occurs when the mouse pointer enters a footer cell, and iGrid is determining whether a tool tip should be displayed for this cell.")]
        public event iGRequestFooterCellToolTipTextEventHandler RequestFooterCellToolTipText
        {
            // Footer cells use their own handler type and list, not the cell tooltip event.
            add { fRequestFooterCellToolTipText += value; }
            remove { fRequestFooterCellToolTipText -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters an elementary control (such as combo btton) in a cell,
        /// and iGrid is determining whether a tool tip should be displayed for it.
        /// </summary>
        [Category("ToolTips"), Description("Occurs when the mouse pointer enters an elementary control (such as combo btton) in a cell, and iGrid is determining whether a tool tip should be displayed for it.")]
        public event iGRequestElemControlToolTipTextEventHandler RequestCellElemControlToolTipText
        {
            // Shares its handler type with the column header control event below. A method
            // attached to both cannot tell from the type whether the control is in a cell or a
            // header.
            add { fRequestCellElemControlToolTipText += value; }
            remove { fRequestCellElemControlToolTipText -= value; }
        }
        /// <summary>
        /// Occurs when the mouse pointer enters a control (such as combo btton) in a column header,
        /// and iGrid is determining whether a tool tip should be displayed for it.
        /// </summary>
        [Category("ToolTips"), Description("Occurs when the mouse pointer enters a control (such as combo btton) in a column header, and iGrid is determining whether a tool tip should be displayed for it.")]
        public event iGRequestElemControlToolTipTextEventHandler RequestColHdrElemControlToolTipText
        {
            // Kept apart from the cell elementary control list, so each must be subscribed on its
            // own.
            add { fRequestColHdrElemControlToolTipText += value; }
            remove { fRequestColHdrElemControlToolTipText -= value; }
        }

        /// <summary>
        /// Occurs when the grid requires the custom group value of a cell in a column with custom grouping.
        /// </summary>
        [Category("Sorting and Grouping"), Description("Occurs when the grid requires the custom group value of a cell in a column with custom grouping.")]
        public event iGCustomGroupValueEventHandler CustomGroupValue
        {
            // The value is requested only for columns with custom grouping. The handler should
            // give the same value for the same cell so that rows group together consistently.
            add { fCustomGroupValue += value; }
            remove { fCustomGroupValue -= value; }
        }
    }
}
