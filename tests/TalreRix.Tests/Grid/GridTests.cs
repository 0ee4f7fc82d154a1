/*
 * Exercises iGrid on a shown form: moving the current cell, inserting and removing columns,
 * sorting from the header, cell clicks, mouse enter and leave, filling rows from patterns, check
 * cells, the vertical scroll bar and automatic column sizing. The constructor builds three columns
 * (Name 100, Size 80, Check 40) with 18-pixel rows under a 20-pixel header. The grid is 300 by
 * 110, so five rows fit. Input reaches the grid through Invoke, which calls its non-public
 * handlers by reflection; Click then runs Application.DoEvents so that queued messages are handled
 * before the asserts. CellPoint maps a visible row index and an x value to the middle of that row,
 * so x alone chooses the column: 0 to 99 is Name, 100 to 179 is Size and 180 onwards is Check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EvteRio.Windows.iGridLib;
using Xunit;

namespace TalreRix.Tests.Grid
{
	/// <summary>
	/// The grid on a shown form (under Xvfb), driven as WinForms drives it: mouse and key events go
	/// to the grid's own OnMouseDown/OnMouseUp/OnKeyDown. Forms are made on the test thread; the
	/// collection keeps WinForms tests from running at the same time.
	/// </summary>
	[Collection("WinForms")]
	public class GridTests : IDisposable
	{
		private const int RowHeight = 18;
		private const int HeaderHeight = 20;
		private readonly Form fForm = new Form();
		private readonly iGrid fGrid = new iGrid();

		public GridTests()
		{
			// Filled like the dashboard's designer code fills its grids.
			fGrid.BeginUpdate();
			fGrid.BorderStyle = iGBorderStyle.None;
			fGrid.Cols.AddRange(new[] { Col("Name", 100, iGSortType.Auto), Col("Size", 80, iGSortType.ByAuxValue), Col("Check", 40, iGSortType.None) });
			fGrid.Cols["Check"].CellStyle.Type = iGCellType.Check;
			fGrid.Cols["Check"].CellStyle.SingleClickEdit = iGBool.True;
			fGrid.DefaultRow.Height = RowHeight;
			fGrid.Header.Height = HeaderHeight;
			// 20 + 5 × 18 = 110, so five rows fit exactly; the scroll bar test uses four rows to
			// stay within that height and seven rows to overflow it.
			fGrid.Size = new Size(300, HeaderHeight + 5 * RowHeight);
			fGrid.EndUpdate();
			fForm.Controls.Add(fGrid);
			fForm.Show();
			// Showing the form and pumping messages gives the grid a window and a layout before
			// any test sends it input.
			Application.DoEvents();
		}

		public void Dispose()
		{
			fForm.Dispose();
		}

		private static iGColPattern Col(string key, int width, iGSortType sortType)
		{
			return new iGColPattern { Key = key, Text = key, Width = width, SortType = sortType };
		}

		private void AddRows(params string[] names)
		{
			foreach(string name in names)
			{
				iGRow row = fGrid.Rows.Add();
				row.Cells["Name"].Value = name;
				// The Size cell displays text such as "6 KB", while AuxValue holds the length ×
				// 1024 (6144), which is the value the Size column sorts by.
				row.Cells["Size"].Value = name.Length + " KB";
				row.Cells["Size"].AuxValue = name.Length * 1024L;
				// The Tag keeps the name, so CurRow.Tag identifies a row after sorting has moved
				// it.
				row.Tag = name;
			}
		}

		private void Mouse(string method, Point point)
		{
			Invoke(method, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
		}

		private void Click(Point point)
		{
			Mouse("OnMouseDown", point);
			Mouse("OnMouseUp", point);
			Application.DoEvents();
		}

		private static Point CellPoint(int rowIndex, int x)
		{
			// For example, row 1 gives y = 20 + 18 + 9 = 47.
			return new Point(x, HeaderHeight + rowIndex * RowHeight + RowHeight / 2);
		}

		private void Key(Keys key)
		{
			Invoke("OnKeyDown", new KeyEventArgs(key));
		}

		private void Invoke(string method, EventArgs e)
		{
			// The search covers non-public instance methods, inherited ones included, so the
			// protected OnMouseDown, OnMouseUp, OnMouseMove and OnKeyDown are found by name.
			typeof(iGrid).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fGrid, new object[] { e });
		}

		private List<string> Names()
		{
			List<string> names = new List<string>();
			foreach(iGRow row in fGrid.Rows)
				names.Add((string)row.Cells[0].Value);
			return names;
		}

		[Fact]
		public void CurrentCellMovesAndCurRowChangedFires()
		{
			AddRows("master", "model", "msdb");
			List<string> events = new List<string>();
			fGrid.CurCellChanged += delegate { events.Add("cell " + fGrid.CurCell.RowIndex + "," + fGrid.CurCell.ColIndex); };
			fGrid.CurRowChanged += delegate { events.Add("row " + (fGrid.CurRow == null ? -1 : fGrid.CurRow.Index)); };

			// Setting CurRow moves the current cell to (1,0). Each Down then raises both events,
			// and Right raises only the cell event. The last Down, from the last row, raises
			// nothing, which is why only five events are expected.
			fGrid.CurRow = fGrid.Rows[1];
			Key(Keys.Down);
			Key(Keys.Right);
			Key(Keys.Down);

			Assert.Equal(new[] { "cell 1,0", "row 1", "cell 2,0", "row 2", "cell 2,1" }, events);
			Assert.Equal("msdb", fGrid.CurRow.Tag);
			Assert.True(fGrid.Cells[2, 1].Selected);
			Assert.False(fGrid.Cells[1, 0].Selected);
		}

		[Fact]
		public void CurrentCellFollowsItsColumnWhenColumnsAreInsertedAndRemoved()
		{
			AddRows("master", "model");
			fGrid.CurCell = fGrid.Cells[1, 1];

			// Inserting a column before the current one shifts its index from 1 to 2, inserting
			// one after it at 3 leaves it at 2, and removing column 0 brings it back to 1.
			fGrid.Cols.Insert(1);
			Assert.Equal(2, fGrid.CurCell.ColIndex);
			fGrid.Cols.Insert(3);
			Assert.Equal(2, fGrid.CurCell.ColIndex);
			fGrid.Cols.RemoveAt(0);
			Assert.Equal(1, fGrid.CurCell.ColIndex);
			Assert.Equal("model", fGrid.CurRow.Tag);

			List<string> events = new List<string>();
			fGrid.CurCellChanged += delegate { events.Add("cell"); };
			fGrid.CurRowChanged += delegate { events.Add("row"); };
			// Removing the current cell's column clears CurCell, which raises the cell event first
			// and then the row event.
			fGrid.Cols.RemoveAt(1);
			Assert.Null(fGrid.CurCell);
			Assert.Equal(new[] { "cell", "row" }, events);
		}

		[Fact]
		public void SortOrdersRowsAndTheCurrentRowGoesWithIt()
		{
			// Name lengths are 6, 2, 6 and 4, so an ascending sort gives db, msdb, tempdb, master,
			// with the tied tempdb and master in their added order; the current row follows tempdb
			// to index 2.
			AddRows("tempdb", "db", "master", "msdb");
			fGrid.CurRow = fGrid.Rows[0];

			// The Size column sorts by AuxValue (the name length), the way the history lists sort sizes.
			Click(new Point(150, HeaderHeight / 2));
			Assert.Equal(new[] { "db", "msdb", "tempdb", "master" }, Names());
			Assert.Equal("tempdb", fGrid.CurRow.Tag);
			Assert.Equal(2, fGrid.CurRow.Index);

			// A second click sorts the other way; equal sizes keep their order.
			Click(new Point(150, HeaderHeight / 2));
			Assert.Equal(new[] { "tempdb", "master", "msdb", "db" }, Names());

			// Sort() applies the same order to refilled rows, as the dashboard does after a refresh.
			fGrid.Rows.Clear();
			Assert.Null(fGrid.CurRow);
			AddRows("a", "abc", "ab");
			fGrid.Sort();
			Assert.Equal(new[] { "abc", "ab", "a" }, Names());

			// A column with SortType None does not sort.
			Click(new Point(220, HeaderHeight / 2));
			Assert.Equal(new[] { "abc", "ab", "a" }, Names());
		}

		[Fact]
		public void ClickOnACellRaisesCellClickWithItsRowAndColumn()
		{
			AddRows("master", "model", "msdb");
			List<string> clicks = new List<string>();
			fGrid.CellClick += (s, e) => clicks.Add(e.RowIndex + "," + e.ColIndex);

			// x = 120 lies in the Size column. Row 4 lies past the three rows, so the second click
			// raises no CellClick and leaves msdb as the current row.
			Click(CellPoint(2, 120));
			Click(CellPoint(4, 120));

			Assert.Equal(new[] { "2,1" }, clicks);
			Assert.Equal(1, fGrid.CurCell.ColIndex);
			Assert.Equal("msdb", fGrid.CurRow.Tag);
		}

		[Fact]
		public void MouseMovesRaiseCellEnterAndLeaveAndColHdrMouseLeave()
		{
			AddRows("master", "model");
			List<string> events = new List<string>();
			fGrid.CellMouseEnter += (s, e) => events.Add("enter " + e.RowIndex + "," + e.ColIndex);
			fGrid.CellMouseLeave += (s, e) => events.Add("leave " + e.RowIndex + "," + e.ColIndex);
			fGrid.CellMouseMove += (s, e) => events.Add("move " + e.Bounds);
			fGrid.ColHdrMouseLeave += (s, e) => events.Add("hdr leave " + e.ColIndex);

			// The expected Bounds Y of 38 is 20 + 18 for row 1. Moving to y = 5 enters the header,
			// which leaves cell (1,1); moving back down to row 0 raises ColHdrMouseLeave for
			// column 1 before the cell enter.
			Mouse("OnMouseMove", CellPoint(1, 10));
			Mouse("OnMouseMove", CellPoint(1, 120));
			Mouse("OnMouseMove", new Point(120, 5));
			Mouse("OnMouseMove", CellPoint(0, 10));

			Assert.Equal(new[] { "enter 1,0", "move {X=0,Y=38,Width=100,Height=18}", "leave 1,0", "enter 1,1",
				"move {X=100,Y=38,Width=80,Height=18}", "leave 1,1", "hdr leave 1", "enter 0,0",
				"move {X=0,Y=20,Width=100,Height=18}" }, events);
		}

		[Fact]
		public void RowsAddRangeFillsTheCellsFromThePatternsLikeTheDownloadStatusForm()
		{
			// The designer code of the download status form: three rows, each with one pattern more
			// than there are columns (here three columns, so four a row).
			iGCellPattern[] cells = new iGCellPattern[12];
			for(int i = 0; i < cells.Length; i++)
				cells[i] = new iGCellPattern();
			cells[1].Value = "Remaining:";
			cells[2].Value = "15 files (1.7 GB)";
			cells[9].Value = "Downloading:";

			// Patterns are taken four to a row, and pattern 4r + 1 + c fills row r, column c; for
			// example, 9 = 4 × 2 + 1 fills row 2, column 0, and pattern 4r fills no column.
			fGrid.Rows.AddRange(new[] { new iGRowPattern(), new iGRowPattern(), new iGRowPattern() }, cells);

			Assert.Equal(3, fGrid.Rows.Count);
			Assert.Equal("Remaining:", fGrid.Cells[0, 0].Value);
			Assert.Equal("15 files (1.7 GB)", fGrid.Cells[0, 1].Value);
			Assert.Equal("Downloading:", fGrid.Cells[2, 0].Value);
			Assert.Null(fGrid.Cells[2, 1].Value);
		}

		[Fact]
		public void ClickOnACheckCellTogglesItUnlessDisabled()
		{
			AddRows("master", "model");
			fGrid.Rows[1].Cells["Check"].Enabled = iGBool.False;
			List<string> commits = new List<string>();
			fGrid.AfterCommitEdit += (s, e) => commits.Add(e.RowIndex + "," + e.ColIndex + "=" + fGrid.Cells[e.RowIndex, e.ColIndex].Value);

			// x = 200 lies in the Check column. The first click sets row 0 to True, the click on
			// disabled row 1 changes nothing and commits nothing, and the third click sets row 0
			// back to False.
			Click(CellPoint(0, 200));
			Click(CellPoint(1, 200));
			Click(CellPoint(0, 200));

			Assert.Equal(new[] { "0,2=True", "0,2=False" }, commits);
			Assert.Null(fGrid.Cells[1, 2].Value);
		}

		[Fact]
		public void VerticalScrollBarShowsWhenRowsOverflowAndRowsClearResetsIt()
		{
			int changes = 0;
			fGrid.VScrollBarVisibleChanged += delegate { changes++; };
			AddRows("a", "b", "c", "d");
			// Four rows take 72 pixels, within the 90 below the header; seven rows take 126, which
			// overflows by 36, the expected Maximum.
			Assert.False(fGrid.VScrollBar.Visible);

			AddRows("e", "f", "g");
			Assert.True(fGrid.VScrollBar.Visible);
			Assert.Equal(1, changes);
			Assert.Equal(2 * RowHeight, fGrid.VScrollBar.Maximum);
			// A value above the maximum ends up at 36.
			fGrid.VScrollBar.Value = 1000;
			Assert.Equal(2 * RowHeight, fGrid.VScrollBar.Value);
			// Scrolled down two rows, the first row shown is row 2.
			Click(CellPoint(0, 10));
			Assert.Equal("c", fGrid.CurRow.Tag);

			// Clearing the rows hides the bar and resets its value to 0, which raises the second
			// visibility change.
			fGrid.Rows.Clear();
			Assert.False(fGrid.VScrollBar.Visible);
			Assert.Equal(0, fGrid.VScrollBar.Value);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void DoAutoResizeColsFitsSizableColumnsToTheWidth()
		{
			// Adds a fixed 20-pixel column and a sizable 40-pixel column capped at 42, so the
			// auto-resize has five columns to fit.
			fGrid.Cols.AddRange(new[] { new iGColPattern { Width = 20, AllowSizing = false }, new iGColPattern { Width = 40, MaxWidth = 42 } });

			fGrid.DoAutoResizeCols();

			// 300 wide: the fixed 20 stays; 280 shared as 100:80:40:40 would give the last 44, over
			// its 42, so it gets 42 and the rest shares 238.
			Assert.Equal(20, fGrid.Cols[3].Width);
			Assert.Equal(42, fGrid.Cols[4].Width);
			// The three widths add up to 238, the space left after the fixed 20 and the capped 42.
			Assert.Equal(new[] { 108, 86, 44 }, new[] { fGrid.Cols[0].Width, fGrid.Cols[1].Width, fGrid.Cols[2].Width });
		}
	}
}
