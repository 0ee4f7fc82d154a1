/*
 * A custom-painted, scrollable list of fixed-height rows, with subclasses supplying each row's
 * content through Draw and an optional top offset through GetTopIndent. InitItems copies a list
 * into Items, keeps the previous selection when an equal item (CompareTo returns 0) is present,
 * otherwise selects the first item, then sizes the scroll bar and shows the link label only when
 * the list is empty. OnPaint, GetItemIndexByY, GetItemBounds and ScrollIntoView all convert
 * between row index and pixel position from ITEM_HEIGHT, PADDING_CONTENT, the top indent and the
 * scroll bar value. Arrow keys, clicks and mouse movement change SelectedIndex and HotIndex, and
 * each change leads to a repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.UserControls.General
{
	public class ExtendedListBox : UserControl
	{
		#region Events

		public event EventHandler SelectedIndexChanged;
		public event LinkLabelLinkClickedEventHandler EmptyLinkClicked;
		
		/// <summary>
		/// Called once from the constructor; a click on the empty-list link is re-raised as
		/// EmptyLinkClicked with this control as sender.
		/// </summary>
		private void LinkHandlers()
		{
			scroller.ValueChanged += new EventHandler(scroller_ValueChanged);
			linkLabelEmpty.LinkClicked += new LinkLabelLinkClickedEventHandler((sender, e) =>
				{ if (EmptyLinkClicked != null) EmptyLinkClicked(this, e); }
			);
		}
		#endregion
		
		#region HotIndex + OnHotIndexChanged

		/// <summary>
		/// -1 means the mouse is over no row.
		/// </summary>
		int _HotIndex = -1;

		/// <summary>
		/// The setter calls OnHotIndexChanged only on a real change and does not repaint; the mouse
		/// handlers call Refresh themselves.
		/// </summary>
		protected int HotIndex
		{
			get
			{
				return _HotIndex;
			}
			set
			{
				if (value != _HotIndex)
				{
					_HotIndex = value;
					OnHotIndexChanged();
				}
			}
		}
		
		protected virtual void OnHotIndexChanged()
		{
		}

		#endregion
		
		#region BorderVisible

		/// <summary>
		/// Each flag turns on one of the four edges OnPaint draws; the default draws all four.
		/// </summary>
		AnchorStyles _BorderVisible = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;

		[Category("Appearance")]
		public AnchorStyles BorderVisible
		{
			get
			{
				return _BorderVisible;
			}
			set
			{
				_BorderVisible = value;
			}
		}

		#endregion
		
		#region HiddenHeight

		/// <summary>
		/// Pixels scrolled past the top, equal to the scroll bar value, or 0 while the scroll bar
		/// does not exist yet.
		/// </summary>
		protected int HiddenHeight
		{
			get
			{
				if (scroller != null)
					return scroller.Value;
				else
					return 0;
			}
		}

		#endregion

		#region SelectedIndex + SelectedItem

		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		int _SelectedIndex = -1;

		[Browsable(false)]
		public int SelectedIndex
		{
			get
			{
				return _SelectedIndex;
			}
			// No range check: an out-of-range value is stored, and SelectedItem then returns null.
			// SelectedIndexChanged and a synchronous Refresh happen only when the value changes.
			set
			{
				if (_SelectedIndex != value)
				{
					_SelectedIndex = value;
					if (SelectedIndexChanged != null)
						SelectedIndexChanged(this, new EventArgs());
					Refresh();
				}
			}
		}

		public ExtendedListBoxItem SelectedItem
		{
			get
			{
				if (_SelectedIndex < 0 || _SelectedIndex >= Items.Count)
					return null;
				else
					return (ExtendedListBoxItem)Items[_SelectedIndex];
			}
		}

		#endregion

		/// <summary>
		/// Row pitch in pixels; each row is drawn 2 pixels shorter, leaving a gap between rows.
		/// PADDING_CONTENT is the margin around the content.
		/// </summary>
		protected int ITEM_HEIGHT = 60;
		protected int PADDING_CONTENT = 2;

		private const int WM_GETDLGCODE = 0x0087;
		private const int WM_MOUSEWHEEL = 0x020A;
		private const int DLGC_WANTARROWS = 0x0001;

		/// <summary>
		/// Extra pixels above the first row; paint, hit testing, item bounds and the scroll range
		/// all add it.
		/// </summary>
		protected virtual int GetTopIndent()
		{
			return 0;
		}

		public ExtendedListBox()
		{
			InitializeComponent();
			SetStyle(
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			// The brushes are built once from BackColor at construction, so a later BackColor
			// change does not update BrushHot.
			Color SELECTED_ITEM_BACKCOLOR = Color.FromArgb(139, 181, 243);

			BrushSelected = new SolidBrush(SELECTED_ITEM_BACKCOLOR);
			BrushHot = new SolidBrush(MixColor(BackColor, SELECTED_ITEM_BACKCOLOR, 0.33m));
			BrushInactiveSelected = new SolidBrush(MixColor(SELECTED_ITEM_BACKCOLOR, SystemColors.Control, 0.33m));
			PenItemBorder = new Pen(SELECTED_ITEM_BACKCOLOR);

			LinkHandlers();
		}
		
		private VScrollBar scroller;
		protected LinkLabel linkLabelEmpty;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.scroller = new System.Windows.Forms.VScrollBar();
			this.linkLabelEmpty = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// scroller
			// 
			this.scroller.Dock = System.Windows.Forms.DockStyle.Right;
			this.scroller.Location = new System.Drawing.Point(402, 0);
			this.scroller.Name = "scroller";
			this.scroller.Size = new System.Drawing.Size(21, 150);
			this.scroller.TabIndex = 1;
			// 
			// linkLabelEmpty
			// 
			this.linkLabelEmpty.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabelEmpty.BackColor = System.Drawing.Color.Transparent;
			this.linkLabelEmpty.ForeColor = System.Drawing.SystemColors.ControlText;
			this.linkLabelEmpty.Location = new System.Drawing.Point(52, 11);
			this.linkLabelEmpty.Name = "linkLabelEmpty";
			this.linkLabelEmpty.Size = new System.Drawing.Size(317, 47);
			this.linkLabelEmpty.TabIndex = 0;
			this.linkLabelEmpty.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.linkLabelEmpty.UseCompatibleTextRendering = true;
			// 
			// ExtendedListBox
			// 
			this.Controls.Add(this.linkLabelEmpty);
			this.Controls.Add(this.scroller);
			this.Name = "ExtendedListBox";
			this.Size = new System.Drawing.Size(423, 150);
			this.ResumeLayout(false);

		}
        
		/// <summary>
		/// boldFont is created lazily in OnPaint and is disposed whether or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (boldFont != null)
				boldFont.Dispose();

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the text of the label shown while the list is empty, through
		/// GuiWorker.ActivateLinks.
		/// </summary>
		public void SetEmptyText(string text)
		{
			GuiWorker.ActivateLinks(linkLabelEmpty, text);
		}
		
		/// <summary>
		/// Public and replaceable; DrawBackground clones a gradient brush before transforming it,
		/// so the shared instance is left unchanged.
		/// </summary>
		public Brush BrushSelected;
		public Brush BrushInactiveSelected;
		public Brush BrushHot;
		public Pen PenItemBorder;
		
		/// <summary>
		/// Passing the same list instance as Items returns at once. The items are copied, so later
		/// changes to the caller's list do not show here. The copy loop casts every element, so all
		/// elements must be ExtendedListBoxItem.
		/// </summary>
		public virtual void InitItems(IList list)
		{
			if (list == Items) // check if it is a repeat
				return;

			int newSelectedItemIndex = -1;
			
			// check item for selected mark, update selection if it was changed
			ExtendedListBoxItem oldSelectedItem = SelectedItem;
			if (oldSelectedItem != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var item = list[i] as ExtendedListBoxItem;
					if (item == null)
						continue;
					if (item.CompareTo(oldSelectedItem) == 0) // equal
					{
						newSelectedItemIndex = i;
						break;
					}
				}
			}

			// set first selection if it wasn't set
			if (list.Count > 0 && newSelectedItemIndex == -1)
				newSelectedItemIndex = 0;
			
			if (Items == null)
				Items = new List<ExtendedListBoxItem>();
			else
				Items.Clear();

			foreach (ExtendedListBoxItem item in list)
				Items.Add(item);

			// Set only after Items is refilled, so handlers see the new items. If the index stays
			// the same (for example 0 to 0 with different items), no event fires.
			SelectedIndex = newSelectedItemIndex;
			Invalidate();

			if (Items != null)
				InitScrollBar();
			else
				scroller.Visible = false;

			linkLabelEmpty.Visible = Items == null || Items.Count == 0;
		}

		/// <summary>
		/// Null until the first InitItems call, which is why most methods check for null.
		/// </summary>
		protected List<ExtendedListBoxItem> Items;

		protected Font boldFont;

		protected override void OnPaint(PaintEventArgs e)
		{
			// open font resources
			if (boldFont == null)
				boldFont = new Font(Font, FontStyle.Bold);

			e.Graphics.FillRectangle(SystemBrushes.Window, ClientRectangle);

			if (Items != null && Items.Count > 0)
			{
				// Row width is the control width minus padding on both sides and 1 pixel for the
				// right border, minus the scroll bar when it is shown.
				int x = Width - 2 * PADDING_CONTENT - 1;

				if (scroller.Visible)
					x -= scroller.Width;

				var indent = GetTopIndent();
				// Example with ITEM_HEIGHT 60, PADDING_CONTENT 2, indent 0 and HiddenHeight 130:
				// startPosition = 132/60 = 2 and y = 2 + 120 - 130 = -8, so row 2 is partly hidden
				// above the top. All later rows are drawn and clipped by the control's bounds.
				int startPosition = (HiddenHeight + PADDING_CONTENT - indent) / ITEM_HEIGHT;
				int y = PADDING_CONTENT + startPosition * ITEM_HEIGHT - HiddenHeight + indent;

				for (int i = startPosition; i < Items.Count; i++)
				{
					Rectangle bounds = new Rectangle(PADDING_CONTENT, y, x, ITEM_HEIGHT - 2);
					DrawItemState state = DrawItemState.None;
					if (i == _SelectedIndex)
						state |= DrawItemState.Selected;
					if (i == HotIndex)
						state |= DrawItemState.HotLight;

					DrawBackground(e.Graphics, bounds, state);
					Draw(Items[i], e.Graphics, bounds, state);

					y += ITEM_HEIGHT;
				}
			}


			// The border is drawn after the rows so that it lies on top of them.
			Rectangle r = new Rectangle(0, 0,
				Width - 1, Height - 1);
			Pen pen = SystemPens.ControlDark;

			if ((_BorderVisible & AnchorStyles.Left) != 0)
				e.Graphics.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
			
			if ((_BorderVisible & AnchorStyles.Right) != 0)
				e.Graphics.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);

			if ((_BorderVisible & AnchorStyles.Top) != 0)
				e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);

			if ((_BorderVisible & AnchorStyles.Bottom) != 0)
				e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);	
		}
		
		/// <summary>
		/// Selection takes precedence over hot-tracking, and focus chooses between the active and
		/// inactive selection brush. A row that is neither gets no fill or border.
		/// </summary>
		private void DrawBackground(Graphics g, Rectangle bounds, DrawItemState state)
		{
			Brush brush;
			if ((state & DrawItemState.Selected) != 0)	// Selected
			{
				if (Focused)
					brush = BrushSelected;
				else
					brush = BrushInactiveSelected;
			}
			else if ((state & DrawItemState.HotLight) != 0) // HotLight
			{
				brush = BrushHot;
			}
			else
				return;

			if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				using (var b = (System.Drawing.Drawing2D.LinearGradientBrush)brush.Clone())
				{
					b.TranslateTransform(-HiddenHeight + GetTopIndent(), 0);
					g.FillRectangle(b, bounds);
				}
			}
			else
				g.FillRectangle(brush, bounds);

			g.DrawRectangle(PenItemBorder, bounds);
		}
		
		/// <summary>
		/// k is the weight of color2 and must lie strictly between 0 and 1, otherwise
		/// NotSupportedException is thrown. Example: white mixed with (139,181,243) at 0.33 gives
		/// 255*0.67+139*0.33 = 216.72, truncated to 216, so the result is (216,230,251).
		/// </summary>
		private Color MixColor(Color color1, Color color2, decimal k)
		{
			if (k >= 1 || k <= 0)
				throw new NotSupportedException(k.ToString());

			int r = (int)((decimal)color1.R * (1 - k) + (decimal)color2.R * k);
			int g = (int)((decimal)color1.G * (1 - k) + (decimal)color2.G * k);
			int b = (int)((decimal)color1.B * (1 - k) + (decimal)color2.B * k);

			if (r < 0)
				r = 0;
			else if (r > 255)
				r = 255;

			if (g < 0)
				g = 0;
			else if (g > 255)
				g = 255;

			if (b < 0)
				b = 0;
			else if (b > 255)
				b = 255;

			return Color.FromArgb(r, g, b);
		}
		
		/// <summary>
		/// Linear scan of row spans starting one pixel below the painted top. With indent 0 and no
		/// scroll, row 0 covers y 3..62 and row 1 covers 63..122. Points above the first row or
		/// below the last return -1.
		/// </summary>
		protected int GetItemIndexByY(int y)
		{
			if (Items == null)
				return -1;

			int itemY = GetTopIndent() - HiddenHeight + PADDING_CONTENT + 1;
			for (int i = 0; i < Items.Count; i++)
			{
				int h = ITEM_HEIGHT;
				if ((y >= itemY) && (y < itemY + h))
					return i;
				itemY += h;
			}

			return -1;
		}
		
		/// <summary>
		/// Returns the same rectangle OnPaint uses for this row; itemIndex is not range-checked.
		/// </summary>
		protected Rectangle GetItemBounds(int itemIndex)
		{
			if (Items == null)
				return Rectangle.Empty;

			int y = GetTopIndent() - HiddenHeight + PADDING_CONTENT;
			y += itemIndex * ITEM_HEIGHT;

			int x = Width - 2 * PADDING_CONTENT - 1;

			if (scroller.Visible)
				x -= scroller.Width;

			return new Rectangle(PADDING_CONTENT, y, x, ITEM_HEIGHT - 2);
		}
		
		private void InitScrollBar()
		{
			if (Items == null)
				return;

			scroller.Minimum = 0;
			// Total content height; for example, 5 rows give 300 + 4 - 2 = 302.
			scroller.Maximum = Items.Count * ITEM_HEIGHT + 2 * PADDING_CONTENT - 2 + GetTopIndent();

			if (Height < 1)
				scroller.LargeChange = 0;
			else
				scroller.LargeChange = Height;

			// When the content fits in the control height, the view is reset to the top and the
			// scroll bar is hidden.
			if (scroller.Maximum < scroller.LargeChange)
			{
				scroller.Value = scroller.Minimum;
				scroller.Visible = false;
			}
			else
				scroller.Visible = true;

			// For example, a height of 150 gives a wheel or arrow step of 15.
			scroller.SmallChange = scroller.LargeChange / 10;
		}
		
		/// <summary>
		/// itemTop ignores the indent and padding. A row above the view is scrolled to its top, and
		/// a row below the view is scrolled up by its overshoot plus PADDING_CONTENT + 1. Example:
		/// row 3 (top 180), value 0, height 150 gives delta 90 and a new value of 93. An index of
		/// -1 gives itemTop -60, which is clamped to Minimum.
		/// </summary>
		private void ScrollIntoView()
		{
			int index = _SelectedIndex;
			int itemTop = index * ITEM_HEIGHT;
			if (itemTop < scroller.Value)
			{
				int value = itemTop;
				if (value < scroller.Minimum)
				{
					// ensure the scroll value is valid as, for some reason,
					// the scroll bar accepts negative values.
					scroller.Value = scroller.Minimum;
				}
				else
				{
					scroller.Value = value;
				}
			}
			else
			{
				int delta = itemTop + ITEM_HEIGHT - (scroller.Value + Height);
				if (delta > 0)
				{
					int value = scroller.Value + delta + PADDING_CONTENT + 1;
					if (value > scroller.Maximum)
						scroller.Value = scroller.Maximum;
					else
						scroller.Value = value;
				}
			}
		}
		
		/// <summary>
		/// Repaints synchronously on every scroll, but only when there are rows to draw.
		/// </summary>
		private void scroller_ValueChanged(object sender, EventArgs e)
		{
			if (Items == null)
				return;

			if (Items.Count == 0)
				return;

			Refresh();
		}

		// request arrow keys and forward the mouse wheel to the scroll bar
		protected override void WndProc(ref Message m)
		{
			// The base computes the dialog code and DLGC_WANTARROWS is added to it, so arrow keys
			// reach OnKeyDown instead of moving focus between controls.
			if (m.Msg == WM_GETDLGCODE)
			{
				base.WndProc(ref m);
				Int64 returnValue = m.Result.ToInt64();
				returnValue |= (Int64)DLGC_WANTARROWS;
				m.Result = new IntPtr(returnValue);
			}
			else
			{
				// Forwarding the wheel message to the scroll bar lets the list scroll while the
				// pointer is over the rows; base processing still follows.
				if (m.Msg == WM_MOUSEWHEEL)
				{
					WinAPI.SendMessage(scroller.Handle, m.Msg, m.WParam, m.LParam);
				}
				base.WndProc(ref m);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (Items == null)
				return;

			if (Items.Count == 0)
				return;

			WinAPI.BeginUpdate(Handle);

			switch (e.KeyCode)
			{
				// Each loop runs at most once, so Down moves one row. From -1 it selects row 0,
				// and on the last row nothing changes. An out-of-range index is first reset to -1.
				case Keys.Down:
					if (_SelectedIndex < -1 || _SelectedIndex >= Items.Count)
						SelectedIndex = -1;

					for (int i = _SelectedIndex + 1; i < Items.Count; i++)
					{
						SelectedIndex = i;
						break;
					}
					break;

				// Up from row 0 stays on row 0; an out-of-range index is reset to 0.
				case Keys.Up:
					if (_SelectedIndex < -1 || _SelectedIndex >= Items.Count)
						SelectedIndex = 0;

					for (int i = _SelectedIndex - 1; i >= 0; i--)
					{
						SelectedIndex = i;
						break;
					}
					break;
			}

			// Runs for every key, including keys other than arrows.
			ScrollIntoView();
			WinAPI.EndUpdate(Handle);
			Refresh();

			base.OnKeyDown(e);
		}

		/// <summary>
		/// A click outside any row keeps the current selection but still scrolls it into view.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			int index = GetItemIndexByY(e.Y);
			if (index >= 0)
			{
				SelectedIndex = index;
			}
			ScrollIntoView();
			base.OnMouseDown(e);
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While the pointer is over the visible scroll bar, the hot row is left unchanged.
			if (scroller != null && scroller.Visible && e.X >= scroller.Left)
				return;

			int hotIndex = (e == null) ? -1 : GetItemIndexByY(e.Y);
			if (hotIndex != HotIndex)
			{
				HotIndex = hotIndex;
				Refresh();
			}

			base.OnMouseMove(e);
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			if (HotIndex != -1)
			{
				HotIndex = -1;
				Refresh();
			}

			base.OnMouseLeave(e);
		}
		
		/// <summary>
		/// Repaint so the selected row switches between BrushSelected and BrushInactiveSelected.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Invalidate();
			base.OnLeave(e);
		}
		
		/// <summary>
		/// LargeChange and the scroll bar's visibility depend on Height, so they are recomputed on
		/// every resize.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			InitScrollBar();
			base.OnSizeChanged(e);
		}
		
		/// <summary>
		/// Called after DrawBackground for each visible row; the base draws no content.
		/// </summary>
		protected virtual void Draw(ExtendedListBoxItem item, Graphics g, Rectangle bounds, DrawItemState state)
		{
		}

		/// <summary>
		/// Hidden auto-size label whose resulting size serves as the text measurement; it is
		/// created on first use and added to Controls.
		/// </summary>
		Label labelMeasure;

		protected int GetTextWidth(string text, bool bold)
		{
			if (labelMeasure == null)
			{
				labelMeasure = new Label();
				labelMeasure.Visible = false;
				labelMeasure.AutoSize = true;
				Controls.Add(labelMeasure);
			}

			// boldFont is created on the first paint, so bold measurements depend on OnPaint
			// having run.
			labelMeasure.Font = bold ? boldFont : Font;
			labelMeasure.Text = text;

			return labelMeasure.Width;
		}

		protected int GetTextHeight()
		{
			if (labelMeasure == null)
			{
				labelMeasure = new Label();
				labelMeasure.Visible = false;
				labelMeasure.AutoSize = true;
				Controls.Add(labelMeasure);
			}

			// An empty text gives one line's height in whatever font GetTextWidth set last, which
			// may be the bold font.
			labelMeasure.Text = string.Empty;

			return labelMeasure.Height;
		}
	}
}
