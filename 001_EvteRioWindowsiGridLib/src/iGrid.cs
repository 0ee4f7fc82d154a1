using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRio.Windows.iGridLib
{
	public partial class iGrid : Control, ISupportInitialize
	{
		private void CurCellOnColRemoved(int colIndex, int count)
		{
			// Only a current cell at or right of the first removed column is affected; cells to
			// the left keep their index.
			if(fCurCell.ColIndex >= colIndex)
			{
				// The current cell is cleared when its column is among the removed ones (colIndex
				// up to colIndex + count - 1), or when shifting it left by count would give a
				// negative index.
				if(fCurCell.ColIndex < colIndex + count || fCurCell.ColIndex - count < 0)
				{
					// The row index is saved before clearing so the code can tell whether the
					// current row changed too.
					int oldRowIndex = fCurCell.RowIndex;
					SetCurCellCore(iGCellNavigator.Empty);
					// CurCellChanged is raised before CurRowChanged. CurRowChanged is raised only
					// when the cleared cell's row index differs from the previous one.
					DoCurCellChanged();
					if(oldRowIndex != fCurCell.RowIndex)
						DoCurRowChanged();
				}
				else
					SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex, fCurCell.ColIndex - count));
			}
			// The Shift-selection anchor is held as column and row indices. After columns are
			// removed those indices may point elsewhere, so the anchor is dropped.
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Keeps the current cell on the same column after columns are inserted. Example: current
		/// column 4, two columns inserted at 3, so the new column index is 6.
		/// </summary>
		private void CurCellOnColAdded(int colIndex, int count)
		{
			// A column inserted exactly at the current index also pushes the current cell right,
			// because of the >= test.
			if(fCurCell.ColIndex >= colIndex)
				SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex, fCurCell.ColIndex + count));
			// The Shift-selection anchor is dropped for the same reason as after a removal: its
			// column index may no longer name the same column.
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Clears the current cell and the Shift-selection anchor after all rows are cleared. No
		/// change events are raised here.
		/// </summary>
		private void CurCellOnRowsClear()
		{
			SetCurCellCore(iGCellNavigator.Empty);
			fBeginSelectWithShiftCell = iGCellNavigator.Empty;
		}

		/// <summary>
		/// Keeps the current cell on the same row after a block of count rows moves from srcIndex
		/// to dstIndex. The column index is unchanged, and no change events are raised.
		/// </summary>
		private void CurCellAfterRowsMove(int srcIndex, int count, int dstIndex)
		{
			if(! fCurCell.IsEmpty)
			{
				// The current row is inside the moved block, so it keeps its offset within the
				// block. Example: srcIndex 2, count 3, dstIndex 5, so row 3 becomes 5 + 3 - 2 = 6.
				if(fCurCell.RowIndex >= srcIndex && fCurCell.RowIndex < srcIndex + count)
				{
					SetCurCellCore(new iGCellNavigator(dstIndex + fCurCell.RowIndex - srcIndex, fCurCell.ColIndex));
					return;
				}
				if(srcIndex < dstIndex)
				{
					// On a forward move, a row above srcIndex and below dstIndex + count moves up
					// by count. Example: srcIndex 2, count 3, dstIndex 5, so row 7 becomes 4.
					if(fCurCell.RowIndex > srcIndex && fCurCell.RowIndex < dstIndex + count)
					{
						SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex - count, fCurCell.ColIndex));
						return;
					}
				}
				else
				{
					// On a backward move, rows from dstIndex up to srcIndex - 1 move down by count
					// to make room for the block.
					if(fCurCell.RowIndex < srcIndex && fCurCell.RowIndex >= dstIndex)
						SetCurCellCore(new iGCellNavigator(fCurCell.RowIndex + count, fCurCell.ColIndex));
				}
			}
		}

		/// <summary>
		/// Repaints only the area that shows the current cell, and nothing when redraw is off or
		/// there is no current cell.
		/// </summary>
		private void InvalidateCurrentCellOrRowIfNecessary()
		{
			if(! fRedraw || fCurCell.IsEmpty)
				return;
			// The row header is repainted as well, since it marks the current row.
			if(fRowHeader.Visible)
				Invalidate(GetRowHdrBounds(fCurCell.RowIndex));
			// In row mode the whole row is repainted because the focus rectangle and highlight
			// cover the row.
			if(fRowMode)
				InvalidateRow(fCurCell.RowIndex);
			else
				InvalidateCell(fCurCell.RowIndex, fCurCell.ColIndex);
		}

		/// <summary> The order of the current cell </summary>
		private int GetCurCellColOrder()
		{
			// Returns -1 when there is no current cell. Otherwise it returns the display order,
			// which can differ from the column index.
			return fCurCell.IsEmpty ? -1: GetColOrder(fCurCell.ColIndex);
		}

		private void DoSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Derived classes can override this to react before the event's handlers run. The same
		/// applies to the other On... methods below.
		/// </summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if(SelectionChanged != null)
				SelectionChanged(this, e);
		}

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
		/// Raised before the current cell changes. The handler receives the event arguments, which
		/// it may modify.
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

		protected virtual void OnCurRowChangeRequest(iGCurRowChangeRequestEventArgs e)
		{
			if(CurRowChangeRequest != null)
				CurRowChangeRequest(this, e);
		}

		/// <summary>
		/// The ShouldSerializeXxx and ResetXxx methods follow the Windows Forms designer naming
		/// convention. A color is written to designer code only when it differs from its default
		/// constant.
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
		/// The Reset methods assign the default without invalidating, so the grid is not repainted
		/// here.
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
				// The setting only affects drawing in row mode, so a repaint is skipped in cell
				// mode.
				if(fRedraw && fRowMode)
					Invalidate();
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether to select the invisible cells when selecting multiple cells (using a combination with the Shift key or mouse pressed move).")]
		public bool SelectInvisibleCells
		{
			get { return fSelectInvisibleCells; }
			// Only read when a multi-cell selection is made. Changing it does not alter the
			// current selection or cause a repaint.
			set { fSelectInvisibleCells = value; }
		}

		[Browsable(false)]
		public iGSelectedCellsCollection SelectedCells
		{
			get
			{
				// The public wrapper is created on first access. The internal list is adjusted
				// before it is wrapped, so the first reader sees it up to date.
				if (fSelectedCellsPublicCollection == null)
				{
					AdjustSelectedCellsCollection();
					fSelectedCellsPublicCollection = new iGSelectedCellsCollection(this, fSelectedCells);
				}
				return fSelectedCellsPublicCollection;
			}
		}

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

		[TypeConverter("EvteRio.Windows.iGridLib.Design.iGColorEmptyAsNotSetConverter, EvteRio.Windows.iGridLib.iGrid.Design.v5.0, Version=5.0.0.0")]
		[Category("Appearance")]
		[Description("The color of the text in the current cell.")]
		public Color CurCellForeColor
		{
			// Unlike the back color, a change of the current cell's text color invalidates the
			// whole grid.
			get { return fCurCellForeColor; }
			set
			{
				if(fCurCellForeColor == value)
					return;
				fCurCellForeColor = value;
				if(fRedraw) Invalidate();
			}
		}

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

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGColHdr CurColHdr
		{
			get
			{
				// A new wrapper is created on each read, so two reads are not the same object. The
				// result is null when no header is hot.
				return fColHdrDrawnHot.IsEmpty ?
						null : new iGColHdr(this, fColHdrDrawnHot.RowIndex, fColHdrDrawnHot.ColIndex);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGCell CurCell
		{
			// A new wrapper is created on each read. Setting null passes -1, -1 to SetCurCell,
			// which is the request for no current cell.
			get { return fCurCell.IsEmpty ? null : new iGCell(this, fCurCell.RowIndex, fCurCell.ColIndex); }
			set
			{
				if(value == null)
					SetCurCell(-1, -1);
				else
					SetCurCell(value.RowIndex, value.ColIndex);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public iGRow CurRow
		{
			// The current row is derived from the current cell, so it is null whenever the current
			// cell is empty.
			get { return fCurCell.IsEmpty ? null : new iGRow(this, fCurCell.RowIndex); }
			set
			{
				if(value == null)
					SetCurRow(-1);
				else
					SetCurRow(value.Index);
			}
		}
						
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
				// The selection is adjusted to the new mode before repainting, so the old
				// selection is never drawn under the new mode.
				AdjustSelectionOnModeChanged();
				if(fRedraw) Invalidate();
			}
		}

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
				// Only the selected cells are repainted, since only their appearance depends on
				// this flag.
				if(fRedraw)
					InvalidateSelected();
			}
		}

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
				// Changing how rows are selected in cell mode may make the existing selection
				// invalid, so it is adjusted first.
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
		[Category("Selection")]
		[Description("Occurs when the current cell is changed.")]
		public event EventHandler CurCellChanged;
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

		private bool IsKeyValid(string key)
		{
			// Null and empty keys are both invalid.
			return key != null && key.Length > 0;
		}

		/// <returns>Whether the row at rowIndex is a group row - auto or manual.</returns>
		private bool IsGroupRow(int rowIndex)
		{
			// This overload fetches the row data by index, and the other overloads reduce that to
			// the row type check.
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
	}
}
