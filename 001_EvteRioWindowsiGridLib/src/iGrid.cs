/*
 * Implements a Windows Forms grid control that keeps its columns in one list and its rows in
 * another, each row holding one cell record per column, and paints, scrolls, sorts and selects
 * them itself. The current cell and the Shift anchor are kept as row and column index pairs, and
 * column inserts and removals, row clears and row moves go through helpers that shift or empty
 * them so the indices stay valid. Mouse and keyboard moves pass through ChangeCurCellByUser, which
 * raises cancelable change requests, moves the current cell with SetCurCell and then selects one
 * cell or a range. Layout work funnels into PerformGridLayout or OnLayoutChanged, which do nothing
 * between BeginUpdate and EndUpdate or BeginInit and EndInit, and otherwise recompute the scroll
 * bars, refit auto-resized columns and repaint. Selection is stored as flags on rows and cells,
 * and the public selected-cell and selected-row lists are rebuilt from those flags only after they
 * are marked dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EvteRio.Windows.iGridLib
{
	public partial class iGrid : Control, ISupportInitialize
	{
		/// <summary>
		/// Keeps the current cell on the same cell after count columns starting at colIndex are
		/// removed. A current cell inside the removed range is emptied and CurCellChanged is
		/// raised, while one to the right moves left by count. Example: with current column 5,
		/// removing 2 columns at 1 gives column 3; with current column 2, the same removal hits the
		/// range [1, 3) and empties it.
		/// </summary>
		private void CurCellOnColRemoved(int colIndex, int count)
		{
			if(fCurCell.ColIndex >= colIndex)
			{
				if(fCurCell.ColIndex < colIndex + count || fCurCell.ColIndex - count < 0)
				{
					// The row index is read before emptying, so CurRowChanged follows
					// CurCellChanged only when the emptied cell's row index differs from the old
					// one.
					int oldRowIndex = fCurCell.RowIndex;
					SetCurCellCore(iGCellNavigator.Empty);
					DoCurCellChanged();
					if(oldRowIndex != fCurCell.RowIndex)
						DoCurRowChanged();
				}
				else
					SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex, fCurCell.ColIndex - count));
			}
			// The Shift anchor is dropped in every case, because its column index may now name
			// another column.
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Shifts the current cell right by count when columns are inserted at or before its
		/// column. Example: current column 2 with 1 column inserted at 1 becomes 3, and a cell left
		/// of colIndex stays. The Shift anchor is dropped, not shifted.
		/// </summary>
		private void CurCellOnColAdded(int colIndex, int count)
		{
			if(fCurCell.ColIndex >= colIndex)
				SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex, fCurCell.ColIndex + count));
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Used when all rows go, so no row is left for the current cell or the anchor. It empties
		/// them through SetCurCellCore, which repaints but raises no change event.
		/// </summary>
		private void CurCellOnRowsClear()
		{
			SetCurCellCore(iGCellNavigator.Empty);
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Re-targets the current cell after count rows at srcIndex are taken out and put back
		/// starting at dstIndex. A current row inside the moved block moves with it by the same
		/// offset, and rows the block passed over shift by count the other way. An empty current
		/// cell is left alone.
		/// </summary>
		private void CurCellAfterRowsMove(int srcIndex, int count, int dstIndex)
		{
			if(! fCurCell.IsEmpty)
			{
				if(fCurCell.RowIndex >= srcIndex && fCurCell.RowIndex < srcIndex + count)
				{
					// Example: one row moved from 4 to 1, with current row 4, gives 1 + 4 - 4 = 1.
					SetCurCellCore(new iGCellNavigator(dstIndex + fCurCell.RowIndex - srcIndex, fCurCell.ColIndex));
					return;
				}
				// Moving down: rows after the block's old start and below dstIndex + count slide
				// up by count.
				if(srcIndex < dstIndex)
				{
					if(fCurCell.RowIndex > srcIndex && fCurCell.RowIndex < dstIndex + count)
					{
						SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex - count, fCurCell.ColIndex));
						return;
					}
				}
				else
				{
					// Moving up, which is the case Sort uses: rows from dstIndex up to the block's
					// old start slide down by count. Example: one row moved from 4 to 1 shifts a
					// current row 2 to 3, while a current row 5 stays.
					if(fCurCell.RowIndex < srcIndex && fCurCell.RowIndex >= dstIndex)
						SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex + count, fCurCell.ColIndex));
				}
			}
		}

		/// <summary>
		/// Repaints only where the current cell is drawn: its row header when shown, plus the whole
		/// row in row mode or the single cell in cell mode. It returns at once while redraw is off
		/// or there is no current cell, so SetCurCellCore can call it before and after a change
		/// without further checks.
		/// </summary>
		private void InvalidateCurrentCellOrRowIfNecessary()
		{
			if(! fRedraw || fCurCell.IsEmpty)
				return;
			if(fRowHeader.Visible)
				Invalidate(GetRowHdrBounds(fCurCell.RowIndex));
			if(fRowMode)
				InvalidateRow(fCurCell.RowIndex);
			else
				InvalidateCell(fCurCell.RowIndex, fCurCell.ColIndex);
		}

		/// <summary> The order of the current cell </summary>
		private int GetCurCellColOrder()
		{
			// Returns -1 when there is no current cell.
			return fCurCell.IsEmpty ? -1: GetColOrder(fCurCell.ColIndex);
		}

		/// <summary>
		/// Callers raise this once after a batch of flag changes, and only when the batch changed
		/// at least one flag.
		/// </summary>
		private void DoSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Each On method in this file raises its event only when a handler is attached, and a
		/// derived grid can override it to act before or instead of the handlers.
		/// </summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if(SelectionChanged != null)
				SelectionChanged(this, e);
		}

		/// <summary>
		/// Internal, so code elsewhere in the assembly can raise CurCellChanged as well.
		/// </summary>
		internal void DoCurCellChanged()
		{
			OnCurCellChanged(EventArgs.Empty);
		}

		protected virtual void OnCurCellChanged(EventArgs e)
		{
			if(CurCellChanged != null)
				CurCellChanged(this, e);
		}

		/// <summary>
		/// ChangeCurCellByUser reads DoDefault from the argument after this returns, and a false
		/// value stops the move.
		/// </summary>
		protected virtual void OnCurCellChangeRequest(iGCurCellChangeRequestEventArgs e)
		{
			if(CurCellChangeRequest != null)
				CurCellChangeRequest(this, e);
		}

		private void DoCurRowChanged()
		{
			OnCurRowChanged(EventArgs.Empty);
		}

		protected virtual void OnCurRowChanged(EventArgs e)
		{
			if(CurRowChanged != null)
				CurRowChanged(this, e);
		}

		/// <summary>
		/// Raised by ChangeCurCellByUser only after the cell request passed and only when the row
		/// changes; a false DoDefault stops the move.
		/// </summary>
		protected virtual void OnCurRowChangeRequest(iGCurRowChangeRequestEventArgs e)
		{
			if(CurRowChangeRequest != null)
				CurRowChangeRequest(this, e);
		}

		/// <summary>
		/// ShouldSerializeX and ResetX follow the Windows Forms designer convention for a property
		/// X: the designer writes X to code only when ShouldSerialize returns true, and Reset
		/// restores the default. Each one compares against or copies the matching cDefault static.
		/// </summary>
		private bool ShouldSerializeFocusRectColor1()
		{
			return fFocusRectColor1 != cDefaultFocusRectColor1;
		}

		private bool ShouldSerializeFocusRectColor2()
		{
			return fFocusRectColor2 != cDefaultFocusRectColor2;
		}

		private bool ShouldSerializeCurCellBackColor()
		{
			return fCurCellBackColor != cDefaultCurCellBackColor;
		}

		private bool ShouldSerializeCurCellForeColor()
		{
			return fCurCellForeColor != cDefaultCurCellForeColor;
		}

		private bool ShouldSerializeCurCellBackColorNoFocus()
		{
			return fCurCellBackColorNoFocus != cDefaultCurCellBackColorNoFocus;
		}

		private bool ShouldSerializeCurCellForeColorNoFocus()
		{
			return fCurCellForeColorNoFocus != cDefaultCurCellForeColorNoFocus;
		}

		private bool ShouldSerializeSelCellsBackColor()
		{
			return fSelCellsBackColor != cDefaultSelCellsBackColor;
		}

		private bool ShouldSerializeSelCellsForeColor()
		{
			return fSelCellsForeColor != cDefaultSelCellsForeColor;
		}

		private bool ShouldSerializeSelCellsBackColorNoFocus()
		{
			return fSelCellsBackColorNoFocus != cDefaultSelCellsBackColorNoFocus;
		}

		private bool ShouldSerializeSelCellsForeColorNoFocus()
		{
			return fSelCellsForeColorNoFocus != cDefaultSelCellsForeColorNoFocus;
		}

		private bool ShouldSerializeSelRowsBackColor()
		{
			return fSelRowsBackColor != cDefaultSelRowsBackColor;
		}

		private bool ShouldSerializeSelRowsForeColor()
		{
			return fSelRowsForeColor != cDefaultSelRowsForeColor;
		}

		private bool ShouldSerializeSelRowsBackColorNoFocus()
		{
			return fSelRowsBackColorNoFocus != cDefaultSelRowsBackColorNoFocus;
		}

		private bool ShouldSerializeSelRowsForeColorNoFocus()
		{
			return fSelRowsForeColorNoFocus != cDefaultSelRowsForeColorNoFocus;
		}

		/// <summary>
		/// The Reset methods assign the field only and do not repaint.
		/// </summary>
		private void ResetFocusRectColor1()
		{
			fFocusRectColor1 = cDefaultFocusRectColor1;
		}

		private void ResetFocusRectColor2()
		{
			fFocusRectColor2 = cDefaultFocusRectColor2;
		}

		private void ResetSelCellsBackColor()
		{
			fSelCellsBackColor = cDefaultSelCellsBackColor;
		}

		private void ResetSelCellsBackColorNoFocus()
		{
			fSelCellsBackColorNoFocus = cDefaultSelCellsBackColorNoFocus;
		}

		private void ResetSelCellsForeColor()
		{
			fSelCellsForeColor = cDefaultSelCellsForeColor;
		}

		private void ResetSelCellsForeColorNoFocus()
		{
			fSelCellsForeColorNoFocus = cDefaultSelCellsForeColorNoFocus;
		}

		private void ResetSelRowsBackColor()
		{
			fSelRowsBackColor = cDefaultSelRowsBackColor;
		}

		private void ResetSelRowsBackColorNoFocus()
		{
			fSelRowsBackColorNoFocus = cDefaultSelRowsBackColorNoFocus;
		}

		private void ResetSelRowsForeColor()
		{
			fSelRowsForeColor = cDefaultSelRowsForeColor;
		}

		private void ResetSelRowsForeColorNoFocus()
		{
			fSelRowsForeColorNoFocus = cDefaultSelRowsForeColorNoFocus;
		}

		/// <summary>
		/// Read by PaintCell: in row mode the current row is selected as a whole, and with this on,
		/// the current cell inside it also gets the current-cell colors. Since it matters only in
		/// row mode, the setter repaints only then.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether to highlight the current cell in row mode.")]
		public bool RowModeHasCurCell
		{
			get { return fRowModeHasCurCell; }
			set
			{
				if(fRowModeHasCurCell == value)
					return;
				fRowModeHasCurCell = value;
				if(fRedraw && fRowMode)
					Invalidate();
			}
		}

		/// <summary>
		/// Read only by SelectRange, so a change takes effect at the next Shift range selection and
		/// needs no repaint.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether to select the invisible cells when selecting multiple cells (using a combination with the Shift key or mouse pressed move).")]
		public bool SelectInvisibleCells
		{
			get { return fSelectInvisibleCells; }
			set { fSelectInvisibleCells = value; }
		}

		/// <summary>
		/// Created on first access: the selected-cell list is first brought up to date from the
		/// cell flags, then the public collection is built over fSelectedCells. Later reads return
		/// the same object.
		/// </summary>
		[Browsable(false)]
		public iGSelectedCellsCollection SelectedCells
		{
			get
			{
				if (fSelectedCellsPublicCollection == null)
				{
					AdjustSelectedCellsCollection();
					fSelectedCellsPublicCollection = new iGSelectedCellsCollection(this, fSelectedCells);
				}
				return fSelectedCellsPublicCollection;
			}
		}

		/// <summary>
		/// Same pattern for rows: AdjustSelectedRowsCollection refreshes fSelectedRows from the row
		/// flags before the wrapper is made.
		/// </summary>
		[Browsable(false)]
		public iGSelectedRowsCollection SelectedRows
		{
			get
			{
				if (fSelectedRowsPublicCollection == null)
				{
					AdjustSelectedRowsCollection();
					fSelectedRowsPublicCollection = new iGSelectedRowsCollection(this, fSelectedRows);
				}
				return fSelectedRowsPublicCollection;
			}
		}

		/// <summary>
		/// PaintFocusRect reads it, so only the current cell or row area is repainted on a change.
		/// </summary>
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Determines whether to display the focus rectangle.")]
		public bool FocusRect
		{
			get { return fFocusRect; }
			set
			{
				if(fFocusRect == value)
					return;
				fFocusRect = value;
				InvalidateCurrentCellOrRowIfNecessary();
			}
		}

		/// <summary>
		/// Color1 is drawn as a dotted rectangle over a solid one in FocusRectColor2, so the two
		/// colors alternate along the outline.
		/// </summary>
		[Category("Appearance")]
		[Description("The first color of the focus rectangle.")]
		public Color FocusRectColor1
		{
			get { return fFocusRectColor1; }
			set
			{
				if(value == fFocusRectColor1)
					return;
				fFocusRectColor1 = value;
				InvalidateCurrentCellOrRowIfNecessary();
			}
		}

		/// <summary>
		/// An Empty Color2 skips the solid pass, leaving only the dots of Color1 over the cell's
		/// background.
		/// </summary>
		[Category("Appearance")]
		[Description("The second color of the focus rectangle.")]
		public Color FocusRectColor2
		{
			get { return fFocusRectColor2; }
			set
			{
				if(value == fFocusRectColor2)
					return;
				fFocusRectColor2 = value;
				InvalidateCurrentCellOrRowIfNecessary();
			}
		}

		/// <summary>
		/// Empty, the default, keeps the fore color the cell would otherwise get, because PaintCell
		/// falls back through PickColor. The setter repaints the whole grid.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the current cell.")]
		public Color CurCellForeColor
		{
			get { return fCurCellForeColor; }
			set
			{
				if(fCurCellForeColor == value)
					return;
				fCurCellForeColor = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Empty leaves the selection or normal back color in place. Only the current cell area is
		/// repainted, through InvalidateCurrentCellOrRowIfNecessary.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The background color of the current cell.")]
		public Color CurCellBackColor
		{
			get { return fCurCellBackColor; }
			set
			{
				if(value == fCurCellBackColor)
					return;
				fCurCellBackColor = value;
				if(fRedraw)
					InvalidateCurrentCellOrRowIfNecessary();
			}
		}

		/// <summary>
		/// Used instead of CurCellForeColor while focus is outside the grid; PaintCell decides this
		/// with ContainsFocus.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the current cell when the grid does not have focus.")]
		public Color CurCellForeColorNoFocus
		{
			get { return fCurCellForeColorNoFocus; }
			set
			{
				if(fCurCellForeColorNoFocus == value)
					return;
				fCurCellForeColorNoFocus = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Used instead of CurCellBackColor while focus is outside the grid, with Empty keeping the
		/// color chosen before.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The background color of the current cell when the grid does not have focus.")]
		public Color CurCellBackColorNoFocus
		{
			get { return fCurCellBackColorNoFocus; }
			set
			{
				if(value == fCurCellBackColorNoFocus)
					return;
				fCurCellBackColorNoFocus = value;
				if(fRedraw)
					InvalidateCurrentCellOrRowIfNecessary();
			}
		}

		/// <summary>
		/// Defaults to SystemColors.Highlight. In row mode it is the fallback when SelRowsBackColor
		/// is Empty.
		/// </summary>
		[Category("Appearance")]
		[Description("The background color of the selected cells when the grid has focus.")]
		public Color SelCellsBackColor
		{
			get { return fSelCellsBackColor; }
			set
			{
				if(value == fSelCellsBackColor)
					return;
				fSelCellsBackColor = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Defaults to SystemColors.HighlightText; an Empty value keeps the cell's own fore color.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the selected cells when the grid has focus.")]
		public Color SelCellsForeColor
		{
			get { return fSelCellsForeColor; }
			set
			{
				if(value == fSelCellsForeColor)
					return;
				fSelCellsForeColor = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Empty by default, so selected cells keep their normal text color while the grid is
		/// unfocused.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the selected cells when the grid does not have focus.")]
		public Color SelCellsForeColorNoFocus
		{
			get { return fSelCellsForeColorNoFocus; }
			set
			{
				if(value == fSelCellsForeColorNoFocus)
					return;
				fSelCellsForeColorNoFocus = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Defaults to SystemColors.Control and is used while focus is elsewhere.
		/// </summary>
		[Category("Appearance")]
		[Description("The background color of the selected cells when the grid does not have focus.")]
		public Color SelCellsBackColorNoFocus
		{
			get { return fSelCellsBackColorNoFocus; }
			set
			{
				if(value == fSelCellsBackColorNoFocus)
					return;
				fSelCellsBackColorNoFocus = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Used only in row mode, and Empty falls back to SelCellsBackColor. Example: in focused
		/// row mode, with this Empty and SelCellsBackColor at Highlight, selected rows are painted
		/// in Highlight.
		/// </summary>
		[Category("Appearance")]
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Description("The background color of the selected rows when the grid has focus.")]
		public Color SelRowsBackColor
		{
			get { return fSelRowsBackColor; }
			set
			{
				if(value == fSelRowsBackColor)
					return;
				fSelRowsBackColor = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Row-mode text color for selected rows; Empty falls back to SelCellsForeColor, then to
		/// the cell's own color.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the selected rows when the grid has focus.")]
		public Color SelRowsForeColor
		{
			get { return fSelRowsForeColor; }
			set
			{
				if(value == fSelRowsForeColor)
					return;
				fSelRowsForeColor = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Unfocused row-mode text color, falling back to SelCellsForeColorNoFocus when Empty.
		/// </summary>
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the selected rows when the grid does not have focus.")]
		public Color SelRowsForeColorNoFocus
		{
			get { return fSelRowsForeColorNoFocus; }
			set
			{
				if(value == fSelRowsForeColorNoFocus)
					return;
				fSelRowsForeColorNoFocus = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Unfocused row-mode back color, falling back to SelCellsBackColorNoFocus when Empty.
		/// </summary>
		[Category("Appearance")]
		[Description("The background color of the selected rows when the grid does not have focus.")]
		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		public Color SelRowsBackColorNoFocus
		{
			get { return fSelRowsBackColorNoFocus; }
			set
			{
				if(value == fSelRowsBackColorNoFocus)
					return;
				fSelRowsBackColorNoFocus = value;
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Built from fColHdrDrawnHot, which SetColHdrUnderMouse fills only when Header.HotTracking
		/// is on, so without hot tracking this stays null. Each read makes a new iGColHdr.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGColHdr CurColHdr
		{
			get
			{
				return fColHdrDrawnHot.IsEmpty ?
						null : new iGColHdr(this, fColHdrDrawnHot.RowIndex, fColHdrDrawnHot.ColIndex);
			}
		}

		/// <summary>
		/// The getter wraps the current indices in a new iGCell on each read, or returns null when
		/// there is none. The setter goes through SetCurCell, which selects only the new cell and
		/// raises CurCellChanged and CurRowChanged but no change request; null clears the current
		/// cell.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGCell CurCell
		{
			get { return fCurCell.IsEmpty ? null : new iGCell(this, fCurCell.RowIndex, fCurCell.ColIndex); }
			set
			{
				if(value == null)
					SetCurCell(-1, -1);
				else
					SetCurCell(value.RowIndex, value.ColIndex);
			}
		}

		/// <summary>
		/// Setting a row keeps the current column, or takes the first selectable column when there
		/// is none. Null, or a grid without columns, clears the current cell.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGRow CurRow
		{
			get { return fCurCell.IsEmpty ? null : new iGRow(this, fCurCell.RowIndex); }
			set
			{
				if(value == null)
					SetCurRow(-1);
				else
					SetCurRow(value.Index);
			}
		}
						
		/// <summary>
		/// IsCellSelected reads row flags in row mode and cell flags otherwise, so a mode switch
		/// clears both kinds and reselects only the current cell or row.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether to select by row or by cell.")]
		public bool RowMode
		{
			get { return fRowMode; }
			set
			{
				if(value == fRowMode)
					return;
				fRowMode = value;
				AdjustSelectionOnModeChanged();
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// Only MultiExtended allows Shift ranges and Ctrl toggles, and None keeps nothing
		/// selected. Any change resets the selection to the current cell.
		/// </summary>
		[Category("Behavior")]
		[Description("The method in which cells are selected in the grid.")]
		[DefaultValue(iGSelectionMode.One)]
		public iGSelectionMode SelectionMode
		{
			get { return fSelectionMode; }
			set
			{
				if(fSelectionMode == value)
					return;
				fSelectionMode = value;
				AdjustSelectionOnModeChanged();
				if(fRedraw) Invalidate();
			}
		}

		/// <summary>
		/// When off, PaintCell treats every cell as unselected for coloring and item highlighting,
		/// while the selection flags themselves stay as they are.
		/// </summary>
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Determines whether the selected cells should be highlighted.")]
		public bool HighlightSelCells
		{
			get { return fHighlightSelCells; }
			set
			{
				if(value == fHighlightSelCells)
					return;
				fHighlightSelCells = value;
				if(fRedraw)
					InvalidateSelected();
			}
		}

		/// <summary>
		/// A flag set: the Image and CheckBox bits make PaintCell tint that item of a selected cell
		/// with a translucent layer of the selection back color.
		/// </summary>
		[DefaultValue(iGHighlightSelCellItems.None)]
		[Category("Appearance")]
		[Description("Determines whether the images and controls in the selected cells should be highlighted.")]
		public iGHighlightSelCellItems HighlightSelCellItems
		{
			get { return fHighlightSelCellItems; }
			set
			{
				if(value == fHighlightSelCellItems)
					return;
				fHighlightSelCellItems = value;
				if(fRedraw)
					InvalidateSelected();
			}
		}

		/// <summary>
		/// Changing it resets the selection, the same way RowMode and SelectionMode do.
		/// </summary>
		[DefaultValue(iGRowSelectionInCellModeTypes.None)]
		[Category("Behavior")]
		[Description("Determines whether and how rows can be selected in cell mode.")]
		public iGRowSelectionInCellModeTypes RowSelectionInCellMode
		{
			get { return fRowSelectionInCellMode; }
			set
			{
				if(value == fRowSelectionInCellMode)
					return;
				fRowSelectionInCellMode = value;
				AdjustSelectionOnModeChanged();
				if(fRedraw) Invalidate();
			}
		}

		[Category("Selection")]
		[Description("Occurs when selection with mouse pressed move is started.")]
		public event iGSelectionStartEndChangeEventHandler SelectionStartChange;
		[Category("Selection")]
		[Description("Occurs while the selection is changing with mouse pressed move.")]
		public event iGSelectionChangingEventHandler SelectionChanging;
		[Category("Selection")]
		[Description("Occurs when the selection has been changed with mouse pressed move.")]
		public event iGSelectionStartEndChangeEventHandler SelectionEndChange;
		/// <summary>
		/// Raised after the move and after the selection was updated, so handlers see both. It is
		/// also raised when removing a column empties the current cell.
		/// </summary>
		[Category("Selection")]
		[Description("Occurs when the current cell is changed.")]
		public event EventHandler CurCellChanged;
		/// <summary>
		/// Raised by ChangeCurCellByUser before a mouse or keyboard move; the CurCell and CurRow
		/// setters go through SetCurCell and do not raise it.
		/// </summary>
		[Category("Selection")]
		[Description("Occurs when the current cell is about to be changed by the user.")]
		public event iGCurCellChangeRequestEventHandler CurCellChangeRequest;
		[Category("Selection")]
		[Description("Occurs when the current row is changed.")]
		public event EventHandler CurRowChanged;
		[Category("Selection")]
		[Description("Occurs when the current row is about to be changed by the user.")]
		public event iGCurRowChangeRequestEventHandler CurRowChangeRequest;
		[Category("Selection")]
		[Description("Occurs when the selection is changed.")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Null and empty keys are invalid, so GetColIndexByKey returns -1 for them without
		/// searching, even if a column has an empty key.
		/// </summary>
		private bool IsKeyValid(string key)
		{
			return key != null && key.Length > 0;
		}

		/// <returns>Whether the row at rowIndex is a group row - auto or manual.</returns>
		private bool IsGroupRow(int rowIndex)
		{
			// An index outside the rows throws ArgumentOutOfRangeException through
			// GetRowDataInternal.
			return IsGroupRow(GetRowDataInternal(rowIndex));
		}

		/// <returns>Whether the rowData is of a group row - auto or manual.</returns>
		private bool IsGroupRow(iGRowData rowData)
		{
			return IsGroupRow(rowData.Type);
		}

		/// <returns>Whether the rowType is a group row - auto or manual.</returns>
		private bool IsGroupRow(iGRowType rowType)
		{
			return rowType == iGRowType.AutoGroupRow || rowType == iGRowType.ManualGroupRow;
		}

		/// <summary>
		/// Defaults of the color properties, shared by the field initializers and by the
		/// ShouldSerialize and Reset methods.
		/// </summary>
		private static readonly Color cDefaultFocusRectColor1 = Color.Black;
		private static readonly Color cDefaultFocusRectColor2 = Color.White;
		private static readonly Color cDefaultCurCellBackColor = Color.Empty;
		private static readonly Color cDefaultCurCellForeColor = Color.Empty;
		private static readonly Color cDefaultCurCellBackColorNoFocus = Color.Empty;
		private static readonly Color cDefaultCurCellForeColorNoFocus = Color.Empty;
		private static readonly Color cDefaultSelCellsBackColor = SystemColors.Highlight;
		private static readonly Color cDefaultSelCellsForeColor = SystemColors.HighlightText;
		private static readonly Color cDefaultSelCellsBackColorNoFocus = SystemColors.Control;
		private static readonly Color cDefaultSelCellsForeColorNoFocus = Color.Empty;
		private static readonly Color cDefaultSelRowsBackColor = Color.Empty;
		private static readonly Color cDefaultSelRowsForeColor = Color.Empty;
		private static readonly Color cDefaultSelRowsBackColorNoFocus = Color.Empty;
		private static readonly Color cDefaultSelRowsForeColorNoFocus = Color.Empty;

		// The colors that are Empty fall back: the current cell's to the selection colors, the
		// selected rows' to the selected cells', and a fore color to the cell's own.
		private Color fFocusRectColor1 = cDefaultFocusRectColor1;
		private Color fFocusRectColor2 = cDefaultFocusRectColor2;
		private Color fCurCellBackColor = cDefaultCurCellBackColor;
		private Color fCurCellForeColor = cDefaultCurCellForeColor;
		private Color fCurCellBackColorNoFocus = cDefaultCurCellBackColorNoFocus;
		private Color fCurCellForeColorNoFocus = cDefaultCurCellForeColorNoFocus;
		private Color fSelCellsBackColor = cDefaultSelCellsBackColor;
		private Color fSelCellsForeColor = cDefaultSelCellsForeColor;
		private Color fSelCellsBackColorNoFocus = cDefaultSelCellsBackColorNoFocus;
		private Color fSelCellsForeColorNoFocus = cDefaultSelCellsForeColorNoFocus;
		private Color fSelRowsBackColor = cDefaultSelRowsBackColor;
		private Color fSelRowsForeColor = cDefaultSelRowsForeColor;
		private Color fSelRowsBackColorNoFocus = cDefaultSelRowsBackColorNoFocus;
		private Color fSelRowsForeColorNoFocus = cDefaultSelRowsForeColorNoFocus;

		/// <summary>
		/// The current cell, Empty when there is none. Only SetCurCellCore assigns it, so its old
		/// and new areas are always repainted.
		/// </summary>
		private iGCellNavigator fCurCell = iGCellNavigator.Empty;
		/// <summary>
		/// Fixed corner of a Shift range selection. ChangeCurCellByUser and Ctrl clicks set it, and
		/// column changes, sorting and mode changes drop it.
		/// </summary>
		private iGCellNavigator fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		/// <summary>
		/// The header drawn highlighted: the header under the mouse when hot tracking is on, and
		/// Empty otherwise.
		/// </summary>
		private iGCellNavigator fColHdrDrawnHot = iGCellNavigator.Empty;
		/// <summary>
		/// The header and the cell the mouse is over, kept so that enter and leave events fire only
		/// when these change.
		/// </summary>
		private iGCellNavigator fColHdrUnderMouse = iGCellNavigator.Empty;
		private iGCellNavigator fCellUnderMouse = iGCellNavigator.Empty;
		/// <summary>
		/// The cell where the left button went down; OnMouseUp raises CellClick only when the
		/// release is over the same cell.
		/// </summary>
		private iGCellNavigator fCellMouseDown = iGCellNavigator.Empty;
		/// <summary>
		/// Column whose header the left button went down on, or -1; a release over the same header
		/// sorts.
		/// </summary>
		private int fColHdrMouseDown = -1;
		/// <summary>
		/// Column being resized by dragging its header edge, or -1 when no drag is under way. The
		/// start x and start width give the new width from the mouse offset.
		/// </summary>
		private int fColSizing = -1;
		private int fColSizingStartX;
		private int fColSizingStartWidth;
		/// <summary>
		/// Whether the cursor was last set to the sizing shape, so OnMouseMove changes the cursor
		/// only when crossing an edge.
		/// </summary>
		private bool fCursorOnSizingEdge;

		/// <summary>
		/// False from BeginUpdate to the last EndUpdate; the repaint helpers check it.
		/// </summary>
		private bool fRedraw = true;
		/// <summary>
		/// Nesting depth of BeginUpdate calls.
		/// </summary>
		private int fUpdateCount;
		/// <summary>
		/// True between BeginInit and EndInit, while layout is skipped.
		/// </summary>
		private bool fInitializing;
		/// <summary>
		/// Guards UpdateScrollBars against running inside itself while it refits columns.
		/// </summary>
		private bool fUpdatingScrollBars;
		private bool fRowMode;
		private bool fRowModeHasCurCell;
		private bool fSelectInvisibleCells;
		private bool fFocusRect = true;
		private bool fHighlightSelCells = true;
		private iGSelectionMode fSelectionMode = iGSelectionMode.One;
		private iGHighlightSelCellItems fHighlightSelCellItems = iGHighlightSelCellItems.None;
		private iGRowSelectionInCellModeTypes fRowSelectionInCellMode = iGRowSelectionInCellModeTypes.None;
		/// <summary>
		/// Index lists behind SelectedCells and SelectedRows. They are rebuilt from the flags only
		/// when the matching dirty flag is set, and any change to flags, rows or columns sets it.
		/// </summary>
		private readonly List<iGCellNavigator> fSelectedCells = new List<iGCellNavigator>();
		private readonly List<int> fSelectedRows = new List<int>();
		private bool fSelectedCellsDirty = true;
		private bool fSelectedRowsDirty = true;
		private iGSelectedCellsCollection fSelectedCellsPublicCollection;
		private iGSelectedRowsCollection fSelectedRowsPublicCollection;

		/// <summary>
		/// Columns in index order, which is also the display order. Each entry of fRows holds a
		/// Cells list parallel to this one: InsertCol, RemoveCol and AddRow keep one cell per
		/// column at the same index.
		/// </summary>
		private readonly List<iGCol> fCols = new List<iGCol>();
		private readonly List<iGRowData> fRows = new List<iGRowData>();
		private readonly iGColCollection fColCollection;
		private readonly iGRowCollection fRowCollection;
		private readonly iGCellCollection fCellCollection;
		private readonly iGRowPattern fDefaultRow;
		private readonly iGHeader fHeader;
		private readonly iGGridLines fGridLines;
		/// <summary>
		/// Its width narrows the cells area while it is visible.
		/// </summary>
		private readonly iGRowHeader fRowHeader = new iGRowHeader();
		private readonly iGScrollBar fVScrollBar;
		private readonly iGScrollBar fHScrollBar;
		/// <summary>
		/// When true, the horizontal scroll bar is never asked for, and the visible columns are
		/// refitted on layout.
		/// </summary>
		private bool fAutoResizeCols;
		private iGAutoWidthColMode fAutoWidthColMode = iGAutoWidthColMode.Cells;
		private iGBorderStyle fBorderStyle = iGBorderStyle.Sunken;
		private ImageList fImageList;
		private bool fReadOnly;

		// The lists behind the events of iGrid.Events.cs.
		private iGScrollBarCustomButtonMouseDownUpEventHandler fVScrollBarCustomButtonMouseUp;
		private iGScrollBarCustomButtonMouseEnterLeaveEventHandler fVScrollBarCustomButtonMouseEnter;
		private iGScrollBarCustomButtonMouseEnterLeaveEventHandler fVScrollBarCustomButtonMouseLeave;
		private iGScrollBarCustomButtonMouseMoveEventHandler fVScrollBarCustomButtonMouseMove;
		private iGScrollBarCustomButtonClickEventHandler fVScrollBarCustomButtonClick;
		private iGScrollBarCustomButtonDrawEventHandler fHScrollBarCustomButtonDrawForeground;
		private iGScrollBarCustomButtonDrawEventHandler fHScrollBarCustomButtonDrawBackground;
		private iGScrollBarCustomButtonMouseDownUpEventHandler fHScrollBarCustomButtonMouseDown;
		private iGScrollBarCustomButtonMouseDownUpEventHandler fHScrollBarCustomButtonMouseUp;
		private iGScrollBarCustomButtonMouseEnterLeaveEventHandler fHScrollBarCustomButtonMouseEnter;
		private iGScrollBarCustomButtonMouseEnterLeaveEventHandler fHScrollBarCustomButtonMouseLeave;
		private iGScrollBarCustomButtonMouseMoveEventHandler fHScrollBarCustomButtonMouseMove;
		private iGScrollBarCustomButtonClickEventHandler fHScrollBarCustomButtonClick;
		private iGCellDynamicContentsEventHandler fCellDynamicContents;
		private iGCustomDrawCellGetWidthEventHandler fCustomDrawCellGetWidth;
		private iGCustomDrawCellGetHeightEventHandler fCustomDrawCellGetHeight;
		private iGRequestCellToolTipTextEventHandler fRequestCellToolTipText;
		private iGRequestColHdrToolTipTextEventHandler fRequestColHdrToolTipText;
		private iGRequestFooterCellToolTipTextEventHandler fRequestFooterCellToolTipText;
		private iGRequestElemControlToolTipTextEventHandler fRequestCellElemControlToolTipText;
		private iGRequestElemControlToolTipTextEventHandler fRequestColHdrElemControlToolTipText;
		private iGCustomGroupValueEventHandler fCustomGroupValue;

		/// <summary>
		/// User painting with double buffering covers the whole control, ResizeRedraw repaints on
		/// size changes, and Selectable lets the grid take focus. The scroll bars are real child
		/// controls, which UpdateScrollBars places.
		/// </summary>
		public iGrid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			TabStop = true;
			fColCollection = new iGColCollection(this, fCols);
			fRowCollection = new iGRowCollection(this);
			fCellCollection = new iGCellCollection(this);
			fDefaultRow = new iGRowPattern(this);
			fHeader = new iGHeader(this);
			fGridLines = new iGGridLines(this);
			fVScrollBar = new iGScrollBar(this, new VScrollBar());
			fHScrollBar = new iGScrollBar(this, new HScrollBar());
			Controls.Add(fVScrollBar.Bar);
			Controls.Add(fHScrollBar.Bar);
		}

		[Category("Columns"), Description("The columns of the grid.")]
		public iGColCollection Cols
		{
			get { return fColCollection; }
		}

		[Browsable(false)]
		public iGRowCollection Rows
		{
			get { return fRowCollection; }
		}

		[Browsable(false)]
		public iGCellCollection Cells
		{
			get { return fCellCollection; }
		}

		/// <summary>
		/// Every row has DefaultRow's height, and the layout math relies on that one uniform
		/// height.
		/// </summary>
		[Category("Rows"), Description("The settings every row of the grid takes: its height.")]
		public iGRowPattern DefaultRow
		{
			get { return fDefaultRow; }
		}

		[Category("Appearance"), Description("The column header row.")]
		public iGHeader Header
		{
			get { return fHeader; }
		}

		[Category("Appearance"), Description("The lines between the cells.")]
		public iGGridLines GridLines
		{
			get { return fGridLines; }
		}

		[Category("Scroll Bars"), Description("The vertical scroll bar.")]
		public iGScrollBar VScrollBar
		{
			get { return fVScrollBar; }
		}

		[Category("Scroll Bars"), Description("The horizontal scroll bar.")]
		public iGScrollBar HScrollBar
		{
			get { return fHScrollBar; }
		}

		/// <summary>
		/// Turning it on fits the columns at once; turning it off leaves the current widths as they
		/// are.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether the visible columns are kept as wide as the grid, in proportion to their widths.")]
		public bool AutoResizeCols
		{
			get { return fAutoResizeCols; }
			set
			{
				if(value == fAutoResizeCols)
					return;
				fAutoResizeCols = value;
				if(fAutoResizeCols)
					DoAutoResizeCols();
			}
		}

		/// <summary>
		/// Read by GetColContentWidth.
		/// </summary>
		[DefaultValue(iGAutoWidthColMode.Cells)]
		[Category("Behavior")]
		[Description("Determines whether an auto-sized column fits its header text as well as its cells.")]
		public iGAutoWidthColMode AutoWidthColMode
		{
			get { return fAutoWidthColMode; }
			set { fAutoWidthColMode = value; }
		}

		/// <summary>
		/// GetInnerRect carves the border width out of the client area, so a change lays the grid
		/// out again.
		/// </summary>
		[DefaultValue(iGBorderStyle.Sunken)]
		[Category("Appearance")]
		[Description("The border drawn around the grid.")]
		public new iGBorderStyle BorderStyle
		{
			get { return fBorderStyle; }
			set
			{
				if(value == fBorderStyle)
					return;
				fBorderStyle = value;
				PerformGridLayout();
			}
		}

		/// <summary> The width of the border on each side, in pixels. </summary>
		[Browsable(false)]
		public int BorderWidth
		{
			get
			{
				// Matches PaintBorder: one pixel for the line borders and two for the sunken 3D
				// border.
				switch(fBorderStyle)
				{
					case iGBorderStyle.None:
						return 0;
					case iGBorderStyle.Flat:
					case iGBorderStyle.Simple:
						return 1;
					default:
						return 2;
				}
			}
		}

		/// <summary>
		/// A column's CellStyle.ImageList takes precedence; this list is used for columns that have
		/// none.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		[Description("The images that the cells show by their ImageIndex.")]
		public ImageList ImageList
		{
			get { return fImageList; }
			set
			{
				fImageList = value;
				InvalidateIfRedraw();
			}
		}

		/// <summary>
		/// Checked by IsCellEditable together with the column's and the cell's own settings.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether the check boxes of the cells can be toggled.")]
		public bool ReadOnly
		{
			get { return fReadOnly; }
			set { fReadOnly = value; }
		}

		/// <summary>
		/// Calls nest, and each BeginUpdate needs its own EndUpdate. Example: two BeginUpdate calls
		/// and one EndUpdate leave the count at 1 with redraw still off.
		/// </summary>
		public void BeginUpdate()
		{
			fUpdateCount++;
			fRedraw = false;
		}

		/// <summary> Ends a BeginUpdate; the last one lays the grid out again and repaints it. </summary>
		public void EndUpdate()
		{
			// An unmatched EndUpdate is ignored instead of taking the count below zero.
			if(fUpdateCount == 0)
				return;
			fUpdateCount--;
			if(fUpdateCount > 0)
				return;
			fRedraw = true;
			PerformGridLayout();
		}

		/// <summary>
		/// Unlike BeginUpdate this flag does not nest, so the first EndInit ends it. It leaves
		/// fRedraw alone, but PerformGridLayout and OnLayoutChanged skip their work meanwhile.
		/// </summary>
		public void BeginInit()
		{
			fInitializing = true;
		}

		public void EndInit()
		{
			fInitializing = false;
			PerformGridLayout();
		}

		/// <summary>
		/// Sorts the rows by the columns that have a sort order, the one with the lowest index
		/// first. The current cell and the selection stay with their rows.
		/// </summary>
		public void Sort()
		{
			// Sort keys come in column index order, and a column counts only when it has both a
			// sort order and a sort type.
			List<iGCol> keys = new List<iGCol>();
			foreach(iGCol col in fCols)
				if(col.SortOrder != iGSortOrder.None && col.SortType != iGSortType.None)
					keys.Add(col);
			// With no keys or fewer than two rows, nothing changes.
			if(keys.Count == 0 || fRows.Count < 2)
				return;
			List<iGRowData> sorted = new List<iGRowData>(fRows);
			// Keyed by the row objects themselves, this records each row's position before
			// sorting.
			Dictionary<iGRowData, int> oldIndex = new Dictionary<iGRowData, int>();
			for(int i = 0; i < sorted.Count; i++)
				oldIndex[sorted[i]] = i;
			sorted.Sort(delegate(iGRowData a, iGRowData b)
			{
				foreach(iGCol col in keys)
				{
					// Each key compares its column's cells. The first non-zero result decides, and
					// it is negated for a descending key.
					int result = CompareForSort(a.Cells[col.Index], b.Cells[col.Index], col.SortType);
					if(result != 0)
						return col.SortOrder == iGSortOrder.Descending ? -result : result;
				}
				// List.Sort is not stable; equal rows keep their order by their old index.
				return oldIndex[a].CompareTo(oldIndex[b]);
			});
			// Each row is moved up to its place, so the current cell follows it.
			for(int i = 0; i < sorted.Count; i++)
			{
				// Rows before i are already in place, so the search starts at i and index is never
				// below i.
				int index = fRows.IndexOf(sorted[i], i);
				if(index == i)
					continue;
				// Removing at index and inserting at i shifts rows i to index - 1 down by one, the
				// move that CurCellAfterRowsMove(index, 1, i) handles. Example: rows C, A, B with
				// C current, sorted to A, B, C. A moves from 1 to 0 and C goes to 1, then B moves
				// from 2 to 1 and C goes to 2.
				fRows.RemoveAt(index);
				fRows.Insert(i, sorted[i]);
				CurCellAfterRowsMove(index, 1, i);
			}
			// The anchor's row index may now name another row. Selection flags live on the row
			// objects and moved with them, but the index lists are marked dirty.
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
			fSelectedCellsDirty = fSelectedRowsDirty = true;
			InvalidateIfRedraw();
		}

		/// <summary>
		/// ByText compares the displayed text, so 10 sorts before 9. ByAuxValue and the default
		/// pass AuxValue or Value to CompareValues.
		/// </summary>
		private static int CompareForSort(iGCellData a, iGCellData b, iGSortType sortType)
		{
			switch(sortType)
			{
				case iGSortType.ByAuxValue:
					return CompareValues(a.AuxValue, b.AuxValue);
				case iGSortType.ByText:
					return string.Compare(FormatValue(a.Value), FormatValue(b.Value), StringComparison.CurrentCulture);
				default:
					return CompareValues(a.Value, b.Value);
			}
		}

		/// <summary> Empty values come first; values of one comparable type compare as that type, others by their text. </summary>
		private static int CompareValues(object a, object b)
		{
			// Both null gives 0, and a null value sorts first. Example: (null, 5) gives 0 - 1 =
			// -1.
			if(a == null || b == null)
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			// CompareTo runs only for two values of exactly the same type. An int 5 and a long 10
			// fall back to text, "5" against "10", which puts 10 first.
			if(a.GetType() == b.GetType() && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			return string.Compare(FormatValue(a), FormatValue(b), StringComparison.CurrentCulture);
		}

		private static string FormatValue(object value)
		{
			// Convert.ToString uses the current culture, producing the same text that PaintCell
			// draws.
			return value == null ? string.Empty : Convert.ToString(value);
		}

		/// <summary>
		/// Fits the visible columns to the width of the grid, each in proportion to its width.
		/// Columns that do not allow sizing keep their width; MinWidth and MaxWidth are kept.
		/// </summary>
		public void DoAutoResizeCols()
		{
			// Scroll bar visibility is brought up to date first, because the width to fill is the
			// cells area left of any vertical bar. When this runs inside UpdateScrollBars, that
			// nested call returns at once because of its reentry guard.
			UpdateScrollBars();
			int available = GetCellsRect().Width;
			List<iGCol> free = new List<iGCol>();
			// Hidden columns take no room, and columns that do not allow sizing keep their width,
			// which is taken off the space to share.
			foreach(iGCol col in fCols)
			{
				if(!col.Visible)
					continue;
				if(col.AllowSizing)
					free.Add(col);
				else
					available -= col.Width;
			}
			// A column that a limit holds is taken out and the rest is shared again.
			bool limited = true;
			// Each pass shares the space again. It stops when no column hit a limit, no free
			// column is left, or the space is used up.
			while(limited && free.Count > 0 && available > 0)
			{
				limited = false;
				int total = 0;
				foreach(iGCol col in free)
					total += col.Width;
				int[] widths = new int[free.Count];
				int sum = 0;
				// Cumulative rounding: each share is the scaled running total minus the previous
				// one, so the shares add up to exactly available. Example: widths 100, 50 and 50
				// (total 200) with 300 available give 150, 75 and 75. When all widths are zero,
				// the space is split evenly.
				for(int i = 0; i < free.Count; i++)
				{
					// The product is taken in long so that a large running width times available
					// does not overflow int.
					int next = total > 0 ? (int)((long)(sum + free[i].Width) * available / total) : available * (i + 1) / free.Count;
					int done = total > 0 ? (int)((long)sum * available / total) : available * i / free.Count;
					widths[i] = next - done;
					sum += free[i].Width;
				}
				for(int i = 0; i < free.Count; i++)
				{
					// The first column whose share ClampWidth would change is assigned that share,
					// the width it then holds is taken off available, and it leaves the pool. The
					// rest are shared again on the next pass.
					if(free[i].ClampWidth(widths[i]) != widths[i])
					{
						free[i].Width = widths[i];
						available -= free[i].Width;
						free.RemoveAt(i);
						limited = true;
						break;
					}
				}
				// Shares are applied only on a pass where no column was held by a limit.
				if(!limited)
					for(int i = 0; i < free.Count; i++)
						free[i].Width = widths[i];
			}
		}

		/// <summary> The width that shows all cells of the column (and its header text, as AutoWidthColMode says) unclipped. </summary>
		internal int GetColContentWidth(int colIndex)
		{
			iGCol col = fCols[colIndex];
			int width = 0;
			// The extra 14 pixels match the room PaintColHdr takes from the header text for the
			// sort glyph.
			if(fAutoWidthColMode == iGAutoWidthColMode.HeaderAndCells)
				width = TextRenderer.MeasureText(col.Text, Font).Width + (col.SortOrder != iGSortOrder.None ? 14 : 0);
			foreach(iGRowData row in fRows)
			{
				iGCellData cell = row.Cells[colIndex];
				int cellWidth = 0;
				// A check cell needs the 13-pixel box that PaintCell draws.
				if(col.CellStyle.Type == iGCellType.Check)
					cellWidth = 13;
				else
					cellWidth = TextRenderer.MeasureText(FormatValue(cell.Value), cell.Font == null ? Font : cell.Font).Width;
				ImageList images = col.CellStyle.ImageList != null ? col.CellStyle.ImageList : fImageList;
				// An image adds its width plus the 2-pixel gap that PaintCell leaves before the
				// text.
				if(cell.ImageIndex >= 0 && images != null)
					cellWidth += images.ImageSize.Width + 2;
				width = Math.Max(width, cellWidth);
			}
			// Six pixels of padding cover the 2-pixel inset on each side of a cell's content and
			// the 3-pixel inset on each side of a header's. Example: widest text 80 pixels gives
			// 86.
			return width + 6;
		}

		[Category("Cell Mouse"), Description("Occurs when a cell is clicked with the left mouse button.")]
		public event iGCellClickEventHandler CellClick;
		[Category("Cell Mouse"), Description("Occurs when a cell is double-clicked.")]
		public event iGCellClickEventHandler CellDoubleClick;
		[Category("Cell Mouse"), Description("Occurs when a mouse button is pressed over a cell.")]
		public event iGCellMouseDownUpEventHandler CellMouseDown;
		[Category("Cell Mouse"), Description("Occurs when a mouse button is released over a cell.")]
		public event iGCellMouseDownUpEventHandler CellMouseUp;
		[Category("Cell Mouse"), Description("Occurs when the mouse pointer enters a cell.")]
		public event iGCellMouseEnterLeaveEventHandler CellMouseEnter;
		[Category("Cell Mouse"), Description("Occurs when the mouse pointer leaves a cell.")]
		public event iGCellMouseEnterLeaveEventHandler CellMouseLeave;
		[Category("Cell Mouse"), Description("Occurs when the mouse pointer moves over a cell.")]
		public event iGCellMouseMoveEventHandler CellMouseMove;
		[Category("Editing"), Description("Occurs after a new value of a cell is stored: a check box was toggled.")]
		public event iGAfterCommitEditEventHandler AfterCommitEdit;
		[Category("Column Header Mouse"), Description("Occurs when the mouse pointer leaves a column header.")]
		public event iGColHdrMouseEnterLeaveEventHandler ColHdrMouseLeave;
		[Category("Custom Draw"), Description("Occurs when the background of a column header with the Background custom draw flag is drawn.")]
		public event iGCustomDrawColHdrEventHandler CustomDrawColHdrBackground;
		/// <summary>
		/// Raised by UpdateScrollBars, after layout, when the vertical bar's visibility changed.
		/// </summary>
		[Category("Scroll Bars"), Description("Occurs when the vertical scroll bar is shown or hidden.")]
		public event EventHandler VScrollBarVisibleChanged;

		protected virtual void OnCellClick(iGCellClickEventArgs e)
		{
			if(CellClick != null)
				CellClick(this, e);
		}

		protected virtual void OnCellDoubleClick(iGCellClickEventArgs e)
		{
			if(CellDoubleClick != null)
				CellDoubleClick(this, e);
		}

		protected virtual void OnCellMouseDown(iGCellMouseDownUpEventArgs e)
		{
			if(CellMouseDown != null)
				CellMouseDown(this, e);
		}

		protected virtual void OnCellMouseUp(iGCellMouseDownUpEventArgs e)
		{
			if(CellMouseUp != null)
				CellMouseUp(this, e);
		}

		protected virtual void OnCellMouseEnter(iGCellMouseEnterLeaveEventArgs e)
		{
			if(CellMouseEnter != null)
				CellMouseEnter(this, e);
		}

		protected virtual void OnCellMouseLeave(iGCellMouseEnterLeaveEventArgs e)
		{
			if(CellMouseLeave != null)
				CellMouseLeave(this, e);
		}

		protected virtual void OnCellMouseMove(iGCellMouseMoveEventArgs e)
		{
			if(CellMouseMove != null)
				CellMouseMove(this, e);
		}

		protected virtual void OnAfterCommitEdit(iGAfterCommitEditEventArgs e)
		{
			if(AfterCommitEdit != null)
				AfterCommitEdit(this, e);
		}

		protected virtual void OnColHdrMouseLeave(iGColHdrMouseEnterLeaveEventArgs e)
		{
			if(ColHdrMouseLeave != null)
				ColHdrMouseLeave(this, e);
		}

		protected virtual void OnCustomDrawColHdrBackground(iGCustomDrawColHdrEventArgs e)
		{
			if(CustomDrawColHdrBackground != null)
				CustomDrawColHdrBackground(this, e);
		}

		protected virtual void OnVScrollBarVisibleChanged(EventArgs e)
		{
			if(VScrollBarVisibleChanged != null)
				VScrollBarVisibleChanged(this, e);
		}

		// ---- rows, columns and cells ----

		internal int RowCount
		{
			get { return fRows.Count; }
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for an index outside 0 to count - 1; the internal
		/// accessors call these checks before touching the lists.
		/// </summary>
		internal void CheckRowIndex(int rowIndex)
		{
			if(rowIndex < 0 || rowIndex >= fRows.Count)
				throw new ArgumentOutOfRangeException("rowIndex");
		}

		internal void CheckColIndex(int colIndex)
		{
			if(colIndex < 0 || colIndex >= fCols.Count)
				throw new ArgumentOutOfRangeException("colIndex");
		}

		internal iGRowData GetRowDataInternal(int rowIndex)
		{
			CheckRowIndex(rowIndex);
			return fRows[rowIndex];
		}

		/// <summary>
		/// The column is checked first, then the row.
		/// </summary>
		internal iGCellData GetCellDataInternal(int rowIndex, int colIndex)
		{
			CheckColIndex(colIndex);
			return GetRowDataInternal(rowIndex).Cells[colIndex];
		}

		/// <summary>
		/// Gives -1 when the column is not in this grid.
		/// </summary>
		internal int GetColIndex(iGCol col)
		{
			return fCols.IndexOf(col);
		}

		/// <summary>
		/// Linear search in index order where the first column with the key wins, so a duplicate
		/// key later in the list is never found here.
		/// </summary>
		internal int GetColIndexByKey(string key)
		{
			if(!IsKeyValid(key))
				return -1;
			for(int i = 0; i < fCols.Count; i++)
				if(fCols[i].Key == key)
					return i;
			return -1;
		}

		/// <summary>
		/// For callers that need a column: a missing or invalid key throws an ArgumentException
		/// naming it.
		/// </summary>
		internal int GetColIndexByKeyStrict(string key)
		{
			int index = GetColIndexByKey(key);
			if(index < 0)
				throw new ArgumentException("There is no column with the key '" + key + "'.", "key");
			return index;
		}

		/// <summary> Columns are never moved in this grid, so a column's display order is its index. </summary>
		private int GetColOrder(int colIndex)
		{
			return colIndex;
		}

		/// <summary>
		/// The index may equal the column count, which appends. Every existing row gets an empty
		/// cell at the same index so rows stay parallel to the columns, and a current cell at or
		/// after index shifts right.
		/// </summary>
		internal iGCol InsertCol(int index, iGColPattern pattern)
		{
			if(index < 0 || index > fCols.Count)
				throw new ArgumentOutOfRangeException("index");
			iGCol col = new iGCol(this, pattern);
			fCols.Insert(index, col);
			foreach(iGRowData row in fRows)
				row.Cells.Insert(index, new iGCellData());
			CurCellOnColAdded(index, 1);
			OnCellsChanged();
			return col;
		}

		/// <summary>
		/// Drops the column and each row's cell at its index, then lets CurCellOnColRemoved move or
		/// empty the current cell.
		/// </summary>
		internal void RemoveCol(int index)
		{
			CheckColIndex(index);
			fCols.RemoveAt(index);
			foreach(iGRowData row in fRows)
				row.Cells.RemoveAt(index);
			CurCellOnColRemoved(index, 1);
			OnCellsChanged();
		}

		/// <summary>
		/// The new row gets one empty cell per column and goes at the end, so no current-cell index
		/// shifts. Returns its index.
		/// </summary>
		internal int AddRow()
		{
			fRows.Add(new iGRowData(fCols.Count));
			OnCellsChanged();
			return fRows.Count - 1;
		}

		/// <summary>
		/// The vertical scroll position goes back to 0, since there are no rows left to scroll.
		/// </summary>
		internal void ClearRows()
		{
			fRows.Clear();
			CurCellOnRowsClear();
			fVScrollBar.Value = 0;
			OnCellsChanged();
		}

		/// <summary> After rows or columns are added or removed: what the mouse was over and the selection lists are stale. </summary>
		private void OnCellsChanged()
		{
			// Indices held for mouse tracking may now point at other or missing cells, so they are
			// dropped, and the next mouse move rebuilds them.
			fCellUnderMouse = fCellMouseDown = iGCellNavigator.Empty;
			fColHdrUnderMouse = fColHdrDrawnHot = iGCellNavigator.Empty;
			fSelectedCellsDirty = fSelectedRowsDirty = true;
			OnLayoutChanged();
		}

		/// <summary>
		/// A hidden column, or one whose cell style sets Selectable to False, cannot hold the
		/// current cell; NotSet counts as selectable.
		/// </summary>
		private bool IsColSelectable(int colIndex)
		{
			return fCols[colIndex].Visible && fCols[colIndex].CellStyle.Selectable != iGBool.False;
		}

		/// <summary> Whether the check box of the cell can be toggled. </summary>
		private bool IsCellEditable(int rowIndex, int colIndex)
		{
			// The grid's ReadOnly and Enabled, the column's ReadOnly and the cell's Enabled must
			// all allow it, and an iGBool of NotSet does not block.
			return !fReadOnly && Enabled && fCols[colIndex].CellStyle.ReadOnly != iGBool.True &&
				fRows[rowIndex].Cells[colIndex].Enabled != iGBool.False;
		}

		private void ToggleCheck(int rowIndex, int colIndex)
		{
			iGCellData cell = fRows[rowIndex].Cells[colIndex];
			// Null or false becomes true and true becomes false, and the new value is stored as a
			// bool.
			cell.Value = !(cell.Value != null && Convert.ToBoolean(cell.Value));
			InvalidateCellIfRedraw(rowIndex, colIndex);
			// AfterCommitEdit comes after the store and the repaint, carrying the cell's indices.
			OnAfterCommitEdit(new iGAfterCommitEditEventArgs(rowIndex, colIndex));
		}

		// ---- current cell and selection ----

		private void SetCurCellCore(iGCellNavigator cell)
		{
			// Invalidating before and after the assignment repaints both the old and the new
			// current area.
			InvalidateCurrentCellOrRowIfNecessary();
			fCurCell = cell;
			InvalidateCurrentCellOrRowIfNecessary();
		}

		private void SetCurCell(int rowIndex, int colIndex)
		{
			SetCurCell(rowIndex, colIndex, true);
		}

		/// <summary>
		/// Makes the cell current (-1, -1 for none) and raises CurCellChanged, then CurRowChanged
		/// when the row changed. With selectOnlyCur the selection becomes the current cell or row.
		/// </summary>
		private void SetCurCell(int rowIndex, int colIndex, bool selectOnlyCur)
		{
			iGCellNavigator cell = iGCellNavigator.Empty;
			// A negative row or column means no current cell, while other indices are checked and
			// throw when out of range. Example: (-1, 3) clears the current cell, and (3, 99)
			// throws on a grid with three columns.
			if(rowIndex >= 0 && colIndex >= 0)
			{
				CheckRowIndex(rowIndex);
				CheckColIndex(colIndex);
				cell = new iGCellNavigator(rowIndex, colIndex);
			}
			bool changed = cell.RowIndex != fCurCell.RowIndex || cell.ColIndex != fCurCell.ColIndex;
			int oldRowIndex = fCurCell.RowIndex;
			if(changed)
				SetCurCellCore(cell);
			// The selection is reset even when the cell did not change, so setting the same
			// current cell again collapses a multi-selection onto it.
			if(selectOnlyCur)
				SelectOnlyCurCell();
			if(!changed)
				return;
			// Events come last, after the selection is updated, and CurRowChanged follows
			// CurCellChanged only when the row index changed.
			DoCurCellChanged();
			if(oldRowIndex != fCurCell.RowIndex)
				DoCurRowChanged();
		}

		private void SetCurRow(int rowIndex)
		{
			if(rowIndex < 0 || fCols.Count == 0)
			{
				SetCurCell(-1, -1);
				return;
			}
			// A row move keeps the current column. With no current cell the first selectable
			// column is used, or column 0 when none is selectable.
			int colIndex = fCurCell.IsEmpty ? FirstSelectableCol() : fCurCell.ColIndex;
			SetCurCell(rowIndex, colIndex < 0 ? 0 : colIndex);
		}

		/// <summary>
		/// First visible, selectable column in index order, or -1 when there is none.
		/// </summary>
		private int FirstSelectableCol()
		{
			for(int i = 0; i < fCols.Count; i++)
				if(IsColSelectable(i))
					return i;
			return -1;
		}

		/// <summary>
		/// A change of the current cell by the mouse or the keyboard: raises the change requests
		/// first, and extends the selection from the Shift anchor when extend is set.
		/// </summary>
		private void ChangeCurCellByUser(int rowIndex, int colIndex, bool extend)
		{
			// No request is raised when the target is already current. A handler can cancel with
			// DoDefault false, and the row request comes only after the cell request passed and
			// only when the row changes.
			if(rowIndex != fCurCell.RowIndex || colIndex != fCurCell.ColIndex)
			{
				iGCurCellChangeRequestEventArgs cellRequest = new iGCurCellChangeRequestEventArgs(rowIndex, colIndex);
				OnCurCellChangeRequest(cellRequest);
				if(!cellRequest.DoDefault)
					return;
				if(rowIndex != fCurCell.RowIndex)
				{
					iGCurRowChangeRequestEventArgs rowRequest = new iGCurRowChangeRequestEventArgs(rowIndex);
					OnCurRowChangeRequest(rowRequest);
					if(!rowRequest.DoDefault)
						return;
				}
			}
			// Extending works only in MultiExtended mode; in the other modes a Shift move acts as
			// a plain move.
			if(extend && fSelectionMode == iGSelectionMode.MultiExtended)
			{
				// The anchor is set at the first Shift move, from the current cell or from the
				// target when there is none, and it stays fixed while the range grows.
				if(fBeginSelectWithShiftCell.IsEmpty)
					fBeginSelectWithShiftCell = fCurCell.IsEmpty ? new iGCellNavigator(rowIndex, colIndex) : fCurCell;
				SetCurCell(rowIndex, colIndex, false);
				SelectRange(fBeginSelectWithShiftCell, fCurCell);
			}
			else
			{
				// A plain move selects only the new cell and makes it the anchor for a later Shift
				// move.
				SetCurCell(rowIndex, colIndex, true);
				fBeginSelectWithShiftCell = fCurCell;
			}
			// Scrolls to the target; this is reached only when no request was canceled.
			EnsureVisible(rowIndex, colIndex);
		}

		internal bool IsCellSelected(int rowIndex, int colIndex)
		{
			iGRowData row = GetRowDataInternal(rowIndex);
			// Row mode reads the row's flag for every column, and cell mode reads the cell's own
			// flag.
			return fRowMode ? row.Selected : row.Cells[colIndex].Selected;
		}

		internal void SetCellSelected(int rowIndex, int colIndex, bool value)
		{
			CheckColIndex(colIndex);
			if(SetSelectedCore(GetRowDataInternal(rowIndex), colIndex, value))
				DoSelectionChanged();
		}

		/// <summary> Selects or clears a cell, or its row in row mode; returns whether that changed anything. </summary>
		private bool SetSelectedCore(iGRowData row, int colIndex, bool value)
		{
			// colIndex is not used in row mode. Any change marks both index lists dirty and
			// repaints the whole grid.
			if(fRowMode)
			{
				if(row.Selected == value)
					return false;
				row.Selected = value;
			}
			else
			{
				if(row.Cells[colIndex].Selected == value)
					return false;
				row.Cells[colIndex].Selected = value;
			}
			fSelectedCellsDirty = fSelectedRowsDirty = true;
			InvalidateIfRedraw();
			return true;
		}

		/// <summary>
		/// Clears both row and cell flags whatever the mode, and raises no event, leaving that to
		/// callers. Returns whether any flag was set.
		/// </summary>
		private bool ClearSelectionCore()
		{
			bool changed = false;
			foreach(iGRowData row in fRows)
			{
				changed |= row.Selected;
				row.Selected = false;
				foreach(iGCellData cell in row.Cells)
				{
					changed |= cell.Selected;
					cell.Selected = false;
				}
			}
			if(changed)
			{
				fSelectedCellsDirty = fSelectedRowsDirty = true;
				InvalidateIfRedraw();
			}
			return changed;
		}

		/// <summary> The selection becomes the current cell (its row in row mode), or nothing when the mode is None. </summary>
		private void SelectOnlyCurCell()
		{
			bool changed = false;
			for(int r = 0; r < fRows.Count; r++)
			{
				// Only the current row can be selected, and with mode None every flag is cleared.
				// SelectionChanged is raised once at the end, when any flag changed.
				bool selectRow = fSelectionMode != iGSelectionMode.None && r == fCurCell.RowIndex;
				if(fRowMode)
					changed |= SetSelectedCore(fRows[r], 0, selectRow);
				else
					for(int c = 0; c < fCols.Count; c++)
						changed |= SetSelectedCore(fRows[r], c, selectRow && c == fCurCell.ColIndex);
			}
			if(changed)
				DoSelectionChanged();
		}

		/// <summary> Selects the rows, or in cell mode the block of cells, between two cells; the rest is cleared. </summary>
		private void SelectRange(iGCellNavigator from, iGCellNavigator to)
		{
			// The block spans the two cells in both directions. Example: anchor (5, 3) and current
			// (2, 1) give rows 2 to 5 and columns 1 to 3, and all other flags are cleared.
			int top = Math.Min(from.RowIndex, to.RowIndex), bottom = Math.Max(from.RowIndex, to.RowIndex);
			int left = Math.Min(GetColOrder(from.ColIndex), GetColOrder(to.ColIndex));
			int right = Math.Max(GetColOrder(from.ColIndex), GetColOrder(to.ColIndex));
			bool changed = false;
			for(int r = 0; r < fRows.Count; r++)
			{
				bool inRows = r >= top && r <= bottom;
				for(int c = 0; c < fCols.Count; c++)
				{
					// Hidden columns inside the block are skipped unless SelectInvisibleCells is
					// on.
					bool value = inRows && GetColOrder(c) >= left && GetColOrder(c) <= right &&
						(fSelectInvisibleCells || fCols[c].Visible);
					changed |= SetSelectedCore(fRows[r], c, fRowMode ? inRows : value);
					// Row mode sets the row flag once per row, so the column loop stops after its
					// first pass.
					if(fRowMode)
						break;
				}
			}
			if(changed)
				DoSelectionChanged();
		}

		private void AdjustSelectionOnModeChanged()
		{
			// The anchor is dropped and all flags are cleared. Outside mode None the current cell
			// or row is selected again, which raises SelectionChanged if that changed a flag; in
			// mode None the event is raised here when the clear changed something.
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
			bool changed = ClearSelectionCore();
			if(fSelectionMode != iGSelectionMode.None)
				SelectOnlyCurCell();
			else if(changed)
				DoSelectionChanged();
		}

		/// <summary>
		/// Rebuilds the list by scanning every cell, and only when it is marked dirty. In row mode
		/// every column of a selected row is listed.
		/// </summary>
		internal void AdjustSelectedCellsCollection()
		{
			if(!fSelectedCellsDirty)
				return;
			fSelectedCells.Clear();
			for(int r = 0; r < fRows.Count; r++)
				for(int c = 0; c < fCols.Count; c++)
					if(IsCellSelected(r, c))
						fSelectedCells.Add(new iGCellNavigator(r, c));
			fSelectedCellsDirty = false;
		}

		/// <summary>
		/// Rebuilds the row list from the row flags, and only when it is marked dirty.
		/// </summary>
		internal void AdjustSelectedRowsCollection()
		{
			if(!fSelectedRowsDirty)
				return;
			fSelectedRows.Clear();
			for(int r = 0; r < fRows.Count; r++)
				if(fRows[r].Selected)
					fSelectedRows.Add(r);
			fSelectedRowsDirty = false;
		}

		/// <summary>
		/// Repaints the whole grid while redraw is on.
		/// </summary>
		private void InvalidateSelected()
		{
			InvalidateIfRedraw();
		}

		// ---- layout ----

		internal void InvalidateIfRedraw()
		{
			if(fRedraw)
				Invalidate();
		}

		internal void InvalidateCellIfRedraw(int rowIndex, int colIndex)
		{
			if(fRedraw)
				InvalidateCell(rowIndex, colIndex);
		}

		/// <summary> After sizes or counts change: new scroll ranges and a repaint, unless an update is under way. </summary>
		internal void OnLayoutChanged()
		{
			if(!fRedraw || fInitializing)
				return;
			// Unlike PerformGridLayout, this does not refit auto-resized columns itself;
			// UpdateScrollBars does so only when the vertical bar's visibility changes.
			UpdateScrollBars();
			Invalidate();
		}

		/// <summary>
		/// Full layout after size, border or update-state changes. It is skipped during an update
		/// or initialization, and EndUpdate and EndInit call it again at their end.
		/// </summary>
		private void PerformGridLayout()
		{
			if(!fRedraw || fInitializing)
				return;
			// Scroll bars come first so the refit sees the final cells width, then again because
			// new widths change the horizontal range.
			UpdateScrollBars();
			if(fAutoResizeCols)
				DoAutoResizeCols();
			UpdateScrollBars();
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// A resize changes the cells area, so scroll ranges and auto-resized widths are
			// redone.
			PerformGridLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Row height comes from DefaultRow and not from the font, so only a repaint is needed.
			InvalidateIfRedraw();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Focus changes switch between the focused and NoFocus colors and show or hide the
			// focus rectangle, so the grid is repainted.
			base.OnGotFocus(e);
			InvalidateIfRedraw();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			InvalidateIfRedraw();
		}

		/// <summary>
		/// All rows share this single height.
		/// </summary>
		private int RowHeight
		{
			get { return fDefaultRow.Height; }
		}

		/// <summary>
		/// Hidden columns add nothing.
		/// </summary>
		private int GetColsWidth()
		{
			int width = 0;
			foreach(iGCol col in fCols)
				if(col.Visible)
					width += col.Width;
			return width;
		}

		/// <summary> The client area inside the border. </summary>
		private Rectangle GetInnerRect()
		{
			// Example: a 200 x 100 client with the Sunken border of 2 pixels gives (2, 2, 196,
			// 96).
			Rectangle rect = ClientRectangle;
			rect.Inflate(-BorderWidth, -BorderWidth);
			return rect;
		}

		/// <summary> The area of the cells: under the header, left of the vertical and above the horizontal scroll bar. </summary>
		private Rectangle GetCellsRect()
		{
			// Here the horizontal bar's Width is its thickness. Sizes never go below zero when the
			// grid is smaller than its parts.
			Rectangle inner = GetInnerRect();
			int left = inner.Left + (fRowHeader.Visible ? fRowHeader.Width : 0);
			int top = inner.Top + fHeader.ShownHeight;
			int right = inner.Right - (fVScrollBar.Shown ? fVScrollBar.Width : 0);
			int bottom = inner.Bottom - (fHScrollBar.Shown ? fHScrollBar.Width : 0);
			return new Rectangle(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
		}

		/// <summary>
		/// Works out which scroll bars are needed, places them and sets their ranges. When the
		/// vertical bar appears or goes, auto-resized columns are fitted again and
		/// VScrollBarVisibleChanged is raised.
		/// </summary>
		internal void UpdateScrollBars()
		{
			// Returns at once when called from within itself, as happens when DoAutoResizeCols
			// below calls it back.
			if(fUpdatingScrollBars)
				return;
			fUpdatingScrollBars = true;
			bool vChanged;
			try
			{
				Rectangle inner = GetInnerRect();
				int rowHdrWidth = fRowHeader.Visible ? fRowHeader.Width : 0;
				// hHeight is the horizontal bar's thickness, read through its Width.
				int vWidth = fVScrollBar.Width, hHeight = fHScrollBar.Width;
				int rowsHeight = fRows.Count * RowHeight;
				int areaHeight = inner.Height - fHeader.ShownHeight;
				// Visibility is decided in order: vertical from the row heights, horizontal from
				// the column widths beside the vertical bar, then vertical again, because a
				// horizontal bar takes height. Example: an area 180 high with 9 rows of 20 needs
				// no vertical bar, but if the columns overflow, a 17-pixel horizontal bar leaves
				// 163, and the 180 pixels of rows now need one.
				bool v = IsScrollBarNeeded(fVScrollBar, rowsHeight > areaHeight);
				// With AutoResizeCols on, the horizontal bar is never asked for.
				bool h = !fAutoResizeCols && IsScrollBarNeeded(fHScrollBar, GetColsWidth() > inner.Width - rowHdrWidth - (v ? vWidth : 0));
				if(h && !v)
					v = IsScrollBarNeeded(fVScrollBar, rowsHeight > areaHeight - hHeight);
				int cellsHeight = areaHeight - (h ? hHeight : 0);
				// Both bars are placed even when hidden; the vertical one stops above the
				// horizontal one and the horizontal one stops left of the vertical one.
				fVScrollBar.Bar.Bounds = new Rectangle(inner.Right - vWidth, inner.Top, vWidth, Math.Max(0, inner.Height - (h ? hHeight : 0)));
				fHScrollBar.Bar.Bounds = new Rectangle(inner.Left, inner.Bottom - hHeight, Math.Max(0, inner.Width - (v ? vWidth : 0)), hHeight);
				// The first argument is the overflow and the second the visible height. Example:
				// 30 rows of 20 (600 pixels) in 163 pixels give 437.
				vChanged = fVScrollBar.SetRange(rowsHeight - cellsHeight, cellsHeight, v);
				if(vChanged && fAutoResizeCols)
					DoAutoResizeCols();
				// The horizontal range is worked out once the vertical bar's state is known, so
				// the visible width excludes it.
				int cellsWidth = inner.Width - rowHdrWidth - (v ? vWidth : 0);
				fHScrollBar.SetRange(GetColsWidth() - cellsWidth, cellsWidth, h);
			}
			finally
			{
				fUpdatingScrollBars = false;
			}
			// Raised when the layout is done, so a handler that changes column widths lays the
			// grid out again.
			if(vChanged)
				OnVScrollBarVisibleChanged(EventArgs.Empty);
		}

		private static bool IsScrollBarNeeded(iGScrollBar bar, bool overflow)
		{
			// Always and Hide override the overflow test.
			switch(bar.Visibility)
			{
				case iGScrollBarVisibility.Always:
					return true;
				case iGScrollBarVisibility.Hide:
					return false;
				default:
					return overflow;
			}
		}

		internal int GetColLeft(int colIndex)
		{
			// Example: cells left 2, horizontal scroll 30 and visible widths 50 and 60 before
			// column 2 give 2 - 30 + 110 = 82; hidden columns add nothing.
			int x = GetCellsRect().Left - fHScrollBar.Value;
			for(int i = 0; i < colIndex; i++)
				if(fCols[i].Visible)
					x += fCols[i].Width;
			return x;
		}

		private int GetRowTop(int rowIndex)
		{
			// The uniform row height makes this one multiplication. Example: row 3 of height 20,
			// with scroll 45 and cells top 20, starts at 20 - 45 + 60 = 35.
			return GetCellsRect().Top - fVScrollBar.Value + rowIndex * RowHeight;
		}

		private Rectangle GetCellBounds(int rowIndex, int colIndex)
		{
			return new Rectangle(GetColLeft(colIndex), GetRowTop(rowIndex), fCols[colIndex].Width, RowHeight);
		}

		/// <summary>
		/// Spans the visible columns' total width starting at column 0's left edge.
		/// </summary>
		private Rectangle GetRowBounds(int rowIndex)
		{
			return new Rectangle(GetColLeft(0), GetRowTop(rowIndex), GetColsWidth(), RowHeight);
		}

		private Rectangle GetRowHdrBounds(int rowIndex)
		{
			Rectangle cells = GetCellsRect();
			return new Rectangle(cells.Left - fRowHeader.Width, GetRowTop(rowIndex), fRowHeader.Width, RowHeight);
		}

		private void InvalidateRow(int rowIndex)
		{
			Rectangle bounds = GetRowBounds(rowIndex);
			// Clipped to the cells area so the header, row header and scroll bars are not
			// repainted.
			bounds.Intersect(GetCellsRect());
			Invalidate(bounds);
		}

		private void InvalidateCell(int rowIndex, int colIndex)
		{
			Rectangle bounds = GetCellBounds(rowIndex, colIndex);
			bounds.Intersect(GetCellsRect());
			Invalidate(bounds);
		}

		/// <summary> Scrolls so that the cell is shown whole where it fits. </summary>
		private void EnsureVisible(int rowIndex, int colIndex)
		{
			Rectangle cells = GetCellsRect();
			// Positions are in scroll coordinates. Example: row 10 of height 20 starts at 200;
			// with cells height 100 and scroll 0 it lies below the view, so the scroll becomes 200
			// + 20 - 100 = 120 and the row is the last one shown.
			int top = rowIndex * RowHeight;
			if(top < fVScrollBar.Value)
				fVScrollBar.Value = top;
			else if(top + RowHeight > fVScrollBar.Value + cells.Height)
				fVScrollBar.Value = top + RowHeight - cells.Height;
			// Row mode scrolls only vertically, since the whole row is current.
			if(fRowMode)
				return;
			// Turns the column's client x back into a scroll coordinate.
			int left = GetColLeft(colIndex) - cells.Left + fHScrollBar.Value;
			if(left < fHScrollBar.Value)
				fHScrollBar.Value = left;
			else if(left + fCols[colIndex].Width > fHScrollBar.Value + cells.Width)
				fHScrollBar.Value = left + fCols[colIndex].Width - cells.Width;
		}

		/// <summary> The column at x in the cells area or the header; -1 when there is none. </summary>
		private int GetColAt(int x)
		{
			Rectangle cells = GetCellsRect();
			// An x outside the cells area has no column; inside it, visible columns are walked
			// from the scrolled left edge.
			if(x < cells.Left || x >= cells.Right)
				return -1;
			int left = cells.Left - fHScrollBar.Value;
			for(int i = 0; i < fCols.Count; i++)
			{
				if(!fCols[i].Visible)
					continue;
				if(x < left + fCols[i].Width)
					return i;
				left += fCols[i].Width;
			}
			return -1;
		}

		/// <summary> The cell at a point of the client area; Empty when the point is not over a cell. </summary>
		private iGCellNavigator GetCellAt(Point point)
		{
			Rectangle cells = GetCellsRect();
			int colIndex = GetColAt(point.X);
			if(colIndex < 0 || point.Y < cells.Top || point.Y >= cells.Bottom)
				return iGCellNavigator.Empty;
			// Example: cells top 20, scroll 45, row height 20 and y 30 give (10 + 45) / 20 = 2. An
			// index past the last row means empty space below the rows.
			int rowIndex = (point.Y - cells.Top + fVScrollBar.Value) / RowHeight;
			return rowIndex < fRows.Count ? new iGCellNavigator(rowIndex, colIndex) : iGCellNavigator.Empty;
		}

		/// <summary> The column header at a point (row index 0); Empty when the point is not over one. </summary>
		private iGCellNavigator GetColHdrAt(Point point)
		{
			Rectangle inner = GetInnerRect();
			// Only the header band counts. The column comes from the same walk as for cells, so
			// headers scroll with them.
			if(!fHeader.Visible || point.Y < inner.Top || point.Y >= inner.Top + fHeader.Height)
				return iGCellNavigator.Empty;
			int colIndex = GetColAt(point.X);
			return colIndex < 0 ? iGCellNavigator.Empty : new iGCellNavigator(0, colIndex);
		}

		/// <summary> The column whose right header edge is under the point and that allows sizing; -1 when none. </summary>
		private int GetColSizingEdgeAt(Point point)
		{
			Rectangle inner = GetInnerRect();
			// Only within the header's shown height. An edge counts within 3 pixels either side of
			// a column's right edge, and the lowest matching column index wins.
			if(point.Y < inner.Top || point.Y >= inner.Top + fHeader.ShownHeight)
				return -1;
			for(int i = 0; i < fCols.Count; i++)
			{
				if(!fCols[i].Visible || !fCols[i].AllowSizing)
					continue;
				int right = GetColLeft(i) + fCols[i].Width;
				if(Math.Abs(point.X - right) <= 3)
					return i;
			}
			return -1;
		}

		// ---- painting ----

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle inner = GetInnerRect();
			Rectangle cells = GetCellsRect();
			// Background first, then the cells, clipped to the cells area so partial rows and
			// columns do not spill over the header or bars.
			using(Brush back = new SolidBrush(BackColor))
				g.FillRectangle(back, inner);
			g.SetClip(cells);
			if(RowHeight > 0 && fRows.Count > 0)
			{
				// The last visible column gets VerticalLastCol instead of the normal vertical
				// line.
				int lastVisibleCol = -1;
				for(int c = 0; c < fCols.Count; c++)
					if(fCols[c].Visible)
						lastVisibleCol = c;
				// Painting starts at the first row the scroll position reaches. Example: scroll 45
				// and height 20 start at row 2, whose top is 5 pixels above the area; rows stop
				// once one starts below the bottom.
				for(int r = fVScrollBar.Value / RowHeight; r < fRows.Count; r++)
				{
					int top = GetRowTop(r);
					if(top >= cells.Bottom)
						break;
					for(int c = 0; c < fCols.Count; c++)
					{
						if(!fCols[c].Visible)
							continue;
						Rectangle bounds = GetCellBounds(r, c);
						// Columns wholly outside the area on the left or right are skipped.
						if(bounds.Right > cells.Left && bounds.Left < cells.Right)
							PaintCell(g, r, c, bounds, c == lastVisibleCol);
					}
				}
				// The focus rectangle is drawn after all cells, so nothing paints over it.
				PaintFocusRect(g);
			}
			g.ResetClip();
			if(fHeader.Visible)
			{
				// The header is clipped to the cells' width and uses the same column lefts, so it
				// scrolls horizontally with the cells.
				Rectangle header = new Rectangle(cells.Left, inner.Top, cells.Width, fHeader.Height);
				g.SetClip(header);
				for(int c = 0; c < fCols.Count; c++)
					if(fCols[c].Visible)
						PaintColHdr(g, c, new Rectangle(GetColLeft(c), inner.Top, fCols[c].Width, fHeader.Height));
				g.ResetClip();
			}
			// With both bars shown, the square between them is filled with the control color.
			if(fVScrollBar.Shown && fHScrollBar.Shown)
				g.FillRectangle(SystemBrushes.Control, inner.Right - fVScrollBar.Width, inner.Bottom - fHScrollBar.Width, fVScrollBar.Width, fHScrollBar.Width);
			// The border is drawn last, over the edges of everything else.
			PaintBorder(g);
			base.OnPaint(e);
		}

		private void PaintCell(Graphics g, int rowIndex, int colIndex, Rectangle bounds, bool lastCol)
		{
			iGCellData cell = fRows[rowIndex].Cells[colIndex];
			iGCellStyle style = fCols[colIndex].CellStyle;
			// ContainsFocus also counts focus on a child control when choosing the focused colors.
			bool focused = ContainsFocus;
			bool selected = fHighlightSelCells && IsCellSelected(rowIndex, colIndex);
			// In row mode the cell counts as current only with RowModeHasCurCell on and only in
			// the current column.
			bool current = !fCurCell.IsEmpty && fCurCell.RowIndex == rowIndex &&
				(fRowMode ? fRowModeHasCurCell && fCurCell.ColIndex == colIndex : fCurCell.ColIndex == colIndex);
			Color back = BackColor;
			Color fore = cell.ForeColor.IsEmpty ? ForeColor : cell.ForeColor;
			// For a selected cell, row mode tries the row colors, then the cell colors, then keeps
			// the normal color; cell mode skips the row colors.
			if(selected)
			{
				back = PickColor(fRowMode ? (focused ? fSelRowsBackColor : fSelRowsBackColorNoFocus) : Color.Empty,
					focused ? fSelCellsBackColor : fSelCellsBackColorNoFocus, back);
				fore = PickColor(fRowMode ? (focused ? fSelRowsForeColor : fSelRowsForeColorNoFocus) : Color.Empty,
					focused ? fSelCellsForeColor : fSelCellsForeColorNoFocus, fore);
			}
			// Current-cell colors win over selection colors when set, and Empty keeps whatever the
			// steps above chose.
			if(current)
			{
				back = PickColor(focused ? fCurCellBackColor : fCurCellBackColorNoFocus, back, back);
				fore = PickColor(focused ? fCurCellForeColor : fCurCellForeColorNoFocus, fore, fore);
			}
			// A disabled cell or grid draws gray text whatever colors were chosen.
			if(cell.Enabled == iGBool.False || !Enabled)
				fore = SystemColors.GrayText;
			using(Brush brush = new SolidBrush(back))
				g.FillRectangle(brush, bounds);

			// Content is inset 2 pixels on the left and right.
			Rectangle content = Rectangle.Inflate(bounds, -2, 0);
			iGContentAlignment imageAlign = style.ImageAlign == iGContentAlignment.NotSet ? iGContentAlignment.MiddleLeft : style.ImageAlign;
			ImageList images = style.ImageList != null ? style.ImageList : fImageList;
			// An image index outside the list draws no image.
			if(cell.ImageIndex >= 0 && images != null && cell.ImageIndex < images.Images.Count)
			{
				Rectangle image = AlignRect(content, images.ImageSize, imageAlign);
				g.DrawImage(images.Images[cell.ImageIndex], image);
				if(selected && (fHighlightSelCellItems & iGHighlightSelCellItems.Image) != 0)
					HighlightItem(g, image, back);
				// A left-aligned image takes its width plus 2 pixels from the content, so the text
				// or check box starts after it.
				if(IsLeft(imageAlign))
				{
					content.Width -= image.Right + 2 - content.Left;
					content.X = image.Right + 2;
				}
			}
			if(style.Type == iGCellType.Check)
			{
				// The check box is 13 x 13 and centered unless ImageAlign is set, in which case it
				// uses that alignment.
				Rectangle box = AlignRect(content, new Size(13, 13), style.ImageAlign == iGContentAlignment.NotSet ? iGContentAlignment.MiddleCenter : imageAlign);
				// Null, or a value that converts to false, shows unchecked, and a cell that cannot
				// be toggled is drawn inactive.
				ButtonState state = cell.Value != null && Convert.ToBoolean(cell.Value) ? ButtonState.Checked : ButtonState.Normal;
				if(!IsCellEditable(rowIndex, colIndex))
					state |= ButtonState.Inactive;
				ControlPaint.DrawCheckBox(g, box, state | ButtonState.Flat);
				if(selected && (fHighlightSelCellItems & iGHighlightSelCellItems.CheckBox) != 0)
					HighlightItem(g, box, back);
			}
			else
			{
				iGContentAlignment textAlign = style.TextAlign == iGContentAlignment.NotSet ? iGContentAlignment.MiddleLeft : style.TextAlign;
				TextRenderer.DrawText(g, FormatValue(cell.Value), cell.Font == null ? Font : cell.Font, content, fore,
					GetTextFlags(textAlign));
			}

			// The last row uses HorizontalLastRow and the last visible column uses VerticalLastCol
			// whatever the mode; other lines follow the mode. Lines sit on the cell's bottom and
			// right pixel.
			bool lastRow = rowIndex == fRows.Count - 1;
			iGGridLinesMode mode = fGridLines.Mode;
			PaintLine(g, lastRow ? fGridLines.HorizontalLastRow : mode == iGGridLinesMode.Both || mode == iGGridLinesMode.Horizontal ? fGridLines.Horizontal : null,
				bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			PaintLine(g, lastCol ? fGridLines.VerticalLastCol : mode == iGGridLinesMode.Both || mode == iGGridLinesMode.Vertical ? fGridLines.Vertical : null,
				bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
		}

		private static Color PickColor(Color first, Color second, Color otherwise)
		{
			// First non-empty color of the three. Example: PickColor(Empty, Highlight, White)
			// gives Highlight.
			return !first.IsEmpty ? first : !second.IsEmpty ? second : otherwise;
		}

		private static void HighlightItem(Graphics g, Rectangle rect, Color color)
		{
			// A layer of the back color at alpha 96 over the item, so the item blends in with the
			// selection.
			using(Brush brush = new SolidBrush(Color.FromArgb(96, color)))
				g.FillRectangle(brush, rect);
		}

		private static void PaintLine(Graphics g, iGPenStyle style, int x1, int y1, int x2, int y2)
		{
			// No style, or a width of zero or less, draws nothing; the pen is disposed after the
			// line.
			if(style == null || style.Width <= 0)
				return;
			using(Pen pen = style.CreatePen())
				g.DrawLine(pen, x1, y1, x2, y2);
		}

		private void PaintFocusRect(Graphics g)
		{
			// Drawn only with FocusRect on, the grid itself focused and a current cell present.
			if(!fFocusRect || !Focused || fCurCell.IsEmpty)
				return;
			Rectangle rect = fRowMode ? GetRowBounds(fCurCell.RowIndex) : GetCellBounds(fCurCell.RowIndex, fCurCell.ColIndex);
			// DrawRectangle covers width + 1 pixels, so shrinking by 2 keeps the outline off the
			// right and bottom pixels where grid lines are drawn.
			rect.Width -= 2;
			rect.Height -= 2;
			// The solid pass in Color2 goes first, so the dotted Color1 pass alternates with it.
			if(!fFocusRectColor2.IsEmpty)
				using(Pen pen = new Pen(fFocusRectColor2))
					g.DrawRectangle(pen, rect);
			using(Pen pen = new Pen(fFocusRectColor1))
			{
				pen.DashStyle = DashStyle.Dot;
				g.DrawRectangle(pen, rect);
			}
		}

		private void PaintColHdr(Graphics g, int colIndex, Rectangle bounds)
		{
			iGCol col = fCols[colIndex];
			// Hot only when it is the header that fColHdrDrawnHot names.
			bool hot = fColHdrDrawnHot.ColIndex == colIndex;
			// The background is drawn one of three ways: by the custom draw event when the column
			// asks for it, by the visual style header item when XP styles are requested and
			// available, or else with system colors and a raised or flat edge.
			if((col.ColHdrStyle.CustomDrawFlags & iGCustomDrawFlags.Background) != 0)
				OnCustomDrawColHdrBackground(new iGCustomDrawColHdrEventArgs(g, bounds, colIndex));
			else if(fHeader.UseXPStyles && Application.RenderWithVisualStyles &&
				VisualStyleRenderer.IsElementDefined(VisualStyleElement.Header.Item.Normal))
				new VisualStyleRenderer(hot ? VisualStyleElement.Header.Item.Hot : VisualStyleElement.Header.Item.Normal).DrawBackground(g, bounds);
			else
			{
				g.FillRectangle(hot ? SystemBrushes.ControlLight : SystemBrushes.Control, bounds);
				if(fHeader.Appearance == iGControlPaintAppearance.Raised)
					ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
				else
				{
					g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					if(fHeader.Appearance == iGControlPaintAppearance.StyleFlat)
						g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				}
			}
			// Text is inset 3 pixels on each side.
			Rectangle content = Rectangle.Inflate(bounds, -3, 0);
			// The glyph is drawn only when there is room for it. Its x is 8 pixels in from the
			// content's right, the shape is 8 wide and 4 tall, and 14 pixels are taken from the
			// text.
			if(col.SortOrder != iGSortOrder.None && content.Width > 14)
			{
				// A small triangle at the right shows the sort order: up for ascending.
				int x = content.Right - 8, y = bounds.Top + bounds.Height / 2;
				Point[] glyph = col.SortOrder == iGSortOrder.Ascending ?
					new Point[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) } :
					new Point[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
				g.FillPolygon(SystemBrushes.ControlDark, glyph);
				content.Width -= 14;
			}
			iGContentAlignment textAlign = col.ColHdrStyle.TextAlign == iGContentAlignment.NotSet ? iGContentAlignment.MiddleLeft : col.ColHdrStyle.TextAlign;
			TextRenderer.DrawText(g, col.Text, Font, content, SystemColors.ControlText, GetTextFlags(textAlign));
		}

		private void PaintBorder(Graphics g)
		{
			switch(fBorderStyle)
			{
				case iGBorderStyle.None:
					return;
				case iGBorderStyle.Flat:
				case iGBorderStyle.Simple:
					ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
					return;
				default:
					ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
					return;
			}
		}

		private static bool IsLeft(iGContentAlignment align)
		{
			return align == iGContentAlignment.TopLeft || align == iGContentAlignment.MiddleLeft || align == iGContentAlignment.BottomLeft;
		}

		/// <summary> A rectangle of the size placed in the area as the alignment says. </summary>
		private static Rectangle AlignRect(Rectangle area, Size size, iGContentAlignment align)
		{
			// The alignment value is tested by bits: any bit of 0x111 places the rectangle at the
			// left and any bit of 0x222 centers it, else it goes right; any bit of 0x007 puts it
			// at the top and any bit of 0x070 in the middle, else at the bottom. Example:
			// centering 13 in a width of 100 gives left + 43.
			int a = (int)align;
			int x = (a & 0x111) != 0 ? area.Left : (a & 0x222) != 0 ? area.Left + (area.Width - size.Width) / 2 : area.Right - size.Width;
			int y = (a & 0x007) != 0 ? area.Top : (a & 0x070) != 0 ? area.Top + (area.Height - size.Height) / 2 : area.Bottom - size.Height;
			return new Rectangle(new Point(x, y), size);
		}

		private static TextFormatFlags GetTextFlags(iGContentAlignment align)
		{
			int a = (int)align;
			// Uses the same bit tests as AlignRect. Text stays on one line, ends with an ellipsis
			// when cut off, and shows & literally.
			TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
			flags |= (a & 0x111) != 0 ? TextFormatFlags.Left : (a & 0x222) != 0 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
			flags |= (a & 0x007) != 0 ? TextFormatFlags.Top : (a & 0x070) != 0 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
			return flags;
		}

		// ---- mouse and keyboard ----

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A press focuses the grid first, so the focused colors and keyboard input apply.
			if(CanFocus && !Focused)
				Focus();
			if(e.Button == MouseButtons.Left)
			{
				// A press on a sizing edge starts a resize and does nothing else.
				fColSizing = GetColSizingEdgeAt(e.Location);
				if(fColSizing >= 0)
				{
					fColSizingStartX = e.X;
					fColSizingStartWidth = fCols[fColSizing].Width;
					return;
				}
				iGCellNavigator colHdr = GetColHdrAt(e.Location);
				// Recorded so that OnMouseUp sorts only when the button is released over the same
				// header.
				fColHdrMouseDown = colHdr.ColIndex;
			}
			iGCellNavigator cell = GetCellAt(e.Location);
			// Only a left press can become a click.
			fCellMouseDown = e.Button == MouseButtons.Left ? cell : iGCellNavigator.Empty;
			if(cell.IsEmpty)
				return;
			// CellMouseDown is raised for every button over a cell, and only the left button goes
			// on to move the current cell.
			OnCellMouseDown(new iGCellMouseDownUpEventArgs(cell.RowIndex, cell.ColIndex, e.Button, e.Location));
			// The handler may have cleared the rows.
			if(e.Button != MouseButtons.Left || cell.RowIndex >= fRows.Count || cell.ColIndex >= fCols.Count)
				return;
			// Read before the move, so a second click on an already current cell can toggle a
			// check box.
			bool wasCurrent = fCurCell.RowIndex == cell.RowIndex && fCurCell.ColIndex == cell.ColIndex;
			int colIndex = cell.ColIndex;
			// A press in an unselectable column is ignored in cell mode. In row mode the row still
			// becomes current, keeping the current column or taking the first selectable one, and
			// nothing happens when no column is selectable.
			if(!IsColSelectable(colIndex))
			{
				if(!fRowMode)
					return;
				colIndex = fCurCell.IsEmpty ? FirstSelectableCol() : fCurCell.ColIndex;
				if(colIndex < 0)
					return;
			}
			bool control = (ModifierKeys & Keys.Control) != 0;
			// Ctrl in MultiExtended mode flips the clicked cell's or row's flag, keeps the rest of
			// the selection and makes the cell the anchor, without raising change requests.
			if(control && fSelectionMode == iGSelectionMode.MultiExtended)
			{
				SetCurCell(cell.RowIndex, colIndex, false);
				if(SetSelectedCore(fRows[cell.RowIndex], colIndex, !IsCellSelected(cell.RowIndex, colIndex)))
					DoSelectionChanged();
				fBeginSelectWithShiftCell = fCurCell;
			}
			else
				ChangeCurCellByUser(cell.RowIndex, colIndex, (ModifierKeys & Keys.Shift) != 0);
			// A check box toggles, after the current-cell step, when its cell was already current
			// or when the column allows single-click editing.
			if(fCols[cell.ColIndex].CellStyle.Type == iGCellType.Check && IsCellEditable(cell.RowIndex, cell.ColIndex) &&
				(wasCurrent || fCols[cell.ColIndex].CellStyle.SingleClickEdit == iGBool.True))
				ToggleCheck(cell.RowIndex, cell.ColIndex);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Releasing after a resize only ends it.
			if(fColSizing >= 0)
			{
				fColSizing = -1;
				return;
			}
			iGCellNavigator colHdr = GetColHdrAt(e.Location);
			// A header click, pressed and released on the same header with the left button, sorts
			// by that column.
			if(e.Button == MouseButtons.Left && !colHdr.IsEmpty && colHdr.ColIndex == fColHdrMouseDown)
				SortByColHdrClick(colHdr.ColIndex);
			fColHdrMouseDown = -1;
			iGCellNavigator cell = GetCellAt(e.Location);
			iGCellNavigator down = fCellMouseDown;
			fCellMouseDown = iGCellNavigator.Empty;
			if(cell.IsEmpty)
				return;
			OnCellMouseUp(new iGCellMouseDownUpEventArgs(cell.RowIndex, cell.ColIndex, e.Button, e.Location));
			// CellMouseUp is raised for any button, and CellClick only for a left press and
			// release over the same cell.
			if(e.Button == MouseButtons.Left && down.RowIndex == cell.RowIndex && down.ColIndex == cell.ColIndex)
				OnCellClick(new iGCellClickEventArgs(cell.RowIndex, cell.ColIndex, e.Location));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			iGCellNavigator cell = GetCellAt(e.Location);
			if(!cell.IsEmpty)
				OnCellDoubleClick(new iGCellClickEventArgs(cell.RowIndex, cell.ColIndex, e.Location));
		}

		/// <summary> A click on the header of a column that sorts: ascending first, then the other way. The other columns stop sorting. </summary>
		private void SortByColHdrClick(int colIndex)
		{
			iGCol col = fCols[colIndex];
			if(col.SortType == iGSortType.None)
				return;
			// Any order other than Ascending becomes Ascending, so the first click sorts ascending
			// and later clicks alternate. All other columns lose their order, so Sort uses this
			// column alone.
			iGSortOrder order = col.SortOrder == iGSortOrder.Ascending ? iGSortOrder.Descending : iGSortOrder.Ascending;
			foreach(iGCol other in fCols)
				other.SortOrder = iGSortOrder.None;
			col.SortOrder = order;
			Sort();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(fColSizing >= 0)
			{
				// The new width is the start width plus the mouse offset, but at least 1. Example:
				// start width 80 with the press at x 200: x 150 gives 30, and x 100 gives 1.
				fCols[fColSizing].Width = Math.Max(1, fColSizingStartWidth + e.X - fColSizingStartX);
				return;
			}
			// The cursor is changed only on the way onto or off a sizing edge, so a cursor that a
			// CellMouseEnter handler sets stays.
			bool sizingEdge = GetColSizingEdgeAt(e.Location) >= 0;
			if(sizingEdge != fCursorOnSizingEdge)
			{
				fCursorOnSizingEdge = sizingEdge;
				Cursor = sizingEdge ? Cursors.VSplit : Cursors.Default;
			}
			// Header and cell tracking run on every move, and CellMouseMove carries the cell's
			// bounds.
			SetColHdrUnderMouse(GetColHdrAt(e.Location));
			iGCellNavigator cell = GetCellAt(e.Location);
			SetCellUnderMouse(cell);
			if(!cell.IsEmpty)
				OnCellMouseMove(new iGCellMouseMoveEventArgs(cell.RowIndex, cell.ColIndex, GetCellBounds(cell.RowIndex, cell.ColIndex), e.Location));
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetColHdrUnderMouse(iGCellNavigator.Empty);
			SetCellUnderMouse(iGCellNavigator.Empty);
		}

		private void SetCellUnderMouse(iGCellNavigator cell)
		{
			// Leave for the old cell is raised before Enter for the new one, and an unchanged cell
			// raises nothing.
			if(cell.RowIndex == fCellUnderMouse.RowIndex && cell.ColIndex == fCellUnderMouse.ColIndex)
				return;
			iGCellNavigator old = fCellUnderMouse;
			fCellUnderMouse = cell;
			if(!old.IsEmpty)
				OnCellMouseLeave(new iGCellMouseEnterLeaveEventArgs(old.RowIndex, old.ColIndex));
			if(!cell.IsEmpty)
				OnCellMouseEnter(new iGCellMouseEnterLeaveEventArgs(cell.RowIndex, cell.ColIndex));
		}

		/// <summary> Tracks the header under the mouse: it is drawn hot when HotTracking is on, and ColHdrMouseLeave is raised for the one left. </summary>
		private void SetColHdrUnderMouse(iGCellNavigator colHdr)
		{
			// Headers are compared by column only, since their row index is always 0.
			if(colHdr.ColIndex == fColHdrUnderMouse.ColIndex)
				return;
			iGCellNavigator old = fColHdrUnderMouse;
			fColHdrUnderMouse = colHdr;
			// Only with hot tracking is the header drawn hot, and only then is the grid repainted.
			fColHdrDrawnHot = fHeader.HotTracking ? colHdr : iGCellNavigator.Empty;
			if(fHeader.HotTracking)
				InvalidateIfRedraw();
			if(!old.IsEmpty)
				OnColHdrMouseLeave(new iGColHdrMouseEnterLeaveEventArgs(old.ColIndex));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Each 120 units of wheel delta scroll three rows, reversed so that wheel forward
			// scrolls up. Integer division drops deltas under 120. Example: delta 240 with height
			// 20 lowers the value by 120.
			fVScrollBar.Value -= e.Delta / 120 * 3 * RowHeight;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// These keys would otherwise be used by the form to move focus; marking them as input
			// keys sends them to OnKeyDown.
			switch(keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
				case Keys.Space:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// With no rows or no selectable column, there is nothing to move to.
			if(e.Handled || fRows.Count == 0)
				return;
			int firstCol = FirstSelectableCol();
			if(firstCol < 0)
				return;
			if(e.KeyCode == Keys.Space)
			{
				// Space toggles the current check box and is always marked handled.
				if(!fCurCell.IsEmpty && fCols[fCurCell.ColIndex].CellStyle.Type == iGCellType.Check && IsCellEditable(fCurCell.RowIndex, fCurCell.ColIndex))
					ToggleCheck(fCurCell.RowIndex, fCurCell.ColIndex);
				e.Handled = true;
				return;
			}
			int rowIndex = fCurCell.RowIndex, colIndex = fCurCell.IsEmpty ? firstCol : fCurCell.ColIndex;
			// A page is one row less than fits in the cells area, but at least 1. Example: 200
			// pixels with rows of 20 give 9.
			int page = Math.Max(1, GetCellsRect().Height / Math.Max(1, RowHeight) - 1);
			switch(e.KeyCode)
			{
				case Keys.Up: rowIndex--; break;
				case Keys.Down: rowIndex++; break;
				case Keys.PageUp: rowIndex -= page; break;
				case Keys.PageDown: rowIndex += page; break;
				case Keys.Home:
					// Home and End move rows in row mode or with Ctrl, and move columns otherwise;
					// End asks for as many steps as there are columns so that it reaches the last
					// selectable one.
					if(fRowMode || e.Control) rowIndex = 0; else colIndex = firstCol;
					break;
				case Keys.End:
					if(fRowMode || e.Control) rowIndex = fRows.Count - 1; else colIndex = NextSelectableCol(colIndex, fCols.Count);
					break;
				case Keys.Left:
				case Keys.Right:
					// Row mode has no column to move, so Left and Right scroll by the bar's small
					// change.
					if(fRowMode)
					{
						fHScrollBar.Value += e.KeyCode == Keys.Left ? -fHScrollBar.SmallChange : fHScrollBar.SmallChange;
						e.Handled = true;
						return;
					}
					colIndex = NextSelectableCol(colIndex, e.KeyCode == Keys.Left ? -1 : 1);
					break;
				// Other keys are left unhandled.
				default:
					return;
			}
			e.Handled = true;
			// From no current cell, any move lands on row 0. Rows are clamped to the grid, so
			// PageDown past the end stops at the last row.
			if(fCurCell.IsEmpty)
				rowIndex = 0;
			rowIndex = Math.Max(0, Math.Min(fRows.Count - 1, rowIndex));
			// Shift extends the selection from the anchor.
			ChangeCurCellByUser(rowIndex, colIndex, e.Shift);
		}

		/// <summary> The selectable column steps columns away in display order from colIndex, or the last one there is that way. </summary>
		private int NextSelectableCol(int colIndex, int steps)
		{
			int result = colIndex;
			// Each selectable column passed uses one step, and the walk stops when the steps run
			// out or at the edge. Example: columns 0 to 4 with 2 hidden, starting from 1, give 3
			// for one step and 4 for steps equal to the column count. When nothing lies that way,
			// colIndex is returned.
			int order = fCurCell.ColIndex == colIndex ? GetCurCellColOrder() : GetColOrder(colIndex);
			int direction = Math.Sign(steps);
			for(int i = order + direction; i >= 0 && i < fCols.Count && steps != 0; i += direction)
			{
				if(!IsColSelectable(i))
					continue;
				result = i;
				steps -= direction;
			}
			return result;
		}
	}
}
