using System;
using System.Windows.Forms;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// A scroll bar of the grid (iGrid.VScrollBar, iGrid.HScrollBar). Value is in pixels, from 0
	/// to Maximum; Maximum is 0 while everything fits.
	/// </summary>
	public class iGScrollBar
	{
		private readonly iGrid fGrid;
		private readonly ScrollBar fBar;
		private iGScrollBarVisibility fVisibility = iGScrollBarVisibility.OnDemand;
		private bool fVisible;
		private int fValue;
		private int fMaximum;

		internal iGScrollBar(iGrid grid, ScrollBar bar)
		{
			fGrid = grid;
			fBar = bar;
			fBar.Visible = false;
			fBar.SmallChange = 18;
			fBar.ValueChanged += delegate { SetValue(fBar.Value); };
		}

		internal ScrollBar Bar
		{
			get { return fBar; }
		}

		/// <summary> Whether the bar is shown, as the last layout left it. </summary>
		internal bool Shown
		{
			get { return fVisible; }
		}

		public iGScrollBarVisibility Visibility
		{
			get { return fVisibility; }
			set
			{
				fVisibility = value;
				fGrid.OnLayoutChanged();
			}
		}

		/// <summary> Whether the bar is shown now. </summary>
		public bool Visible
		{
			get
			{
				fGrid.UpdateScrollBars();
				return fVisible;
			}
		}

		/// <summary> The thickness of the bar: its width for the vertical one, its height for the horizontal one. </summary>
		public int Width
		{
			get { return fBar is VScrollBar ? SystemInformation.VerticalScrollBarWidth : SystemInformation.HorizontalScrollBarHeight; }
		}

		public int Value
		{
			get { return fValue; }
			set
			{
				fGrid.UpdateScrollBars();
				SetValue(value);
			}
		}

		/// <summary> The greatest Value: the part of the rows or columns that does not fit. </summary>
		public int Maximum
		{
			get
			{
				fGrid.UpdateScrollBars();
				return fMaximum;
			}
		}

		/// <summary> The least Value: the rows or columns start at the top or left edge. </summary>
		public int Minimum
		{
			get { return 0; }
		}

		/// <summary> How far an arrow click or an arrow key moves. </summary>
		public int SmallChange
		{
			get { return fBar.SmallChange; }
			set { fBar.SmallChange = value; }
		}

		/// <summary>
		/// Sets the range and the shown state; returns whether the shown state changed. The value is
		/// kept in the new range.
		/// </summary>
		internal bool SetRange(int maximum, int page, bool visible)
		{
			fMaximum = Math.Max(0, maximum);
			page = Math.Max(1, page);
			fBar.LargeChange = page;
			fBar.Maximum = fMaximum + page - 1;
			bool changed = visible != fVisible;
			fVisible = visible;
			fBar.Visible = visible;
			SetValue(fValue);
			return changed;
		}

		private void SetValue(int value)
		{
			value = Math.Max(0, Math.Min(fMaximum, value));
			if(fBar.Value != value)
				fBar.Value = value;
			if(value == fValue)
				return;
			fValue = value;
			fGrid.InvalidateIfRedraw();
		}
	}
}
