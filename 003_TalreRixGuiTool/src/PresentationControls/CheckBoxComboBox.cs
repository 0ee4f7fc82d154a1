using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PresentationControls
{
	/// <summary>
	/// A combo box whose items are checked in its drop-down, which shows one check box an item;
	/// the box shows the checked items. CheckBoxItems[0] stands for the box itself (its summary,
	/// no check box of the drop-down), CheckBoxItems[i + 1] for Items[i].
	/// </summary>
	public class CheckBoxComboBox : ComboBox
	{
		private readonly List<CheckBoxComboBoxItem> _CheckBoxItems = new List<CheckBoxComboBoxItem>();
		private readonly ToolStripDropDown _Popup = new ToolStripDropDown { AutoClose = true };

		public CheckBoxProperties CheckBoxProperties { get; set; }

		public string DisplayMemberSingleItem { get; set; }

		public CheckBoxComboBox()
		{
			CheckBoxProperties = new CheckBoxProperties();
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Follows Items: a check box is made for each item added since the last call.
		/// </summary>
		public IList<CheckBoxComboBoxItem> CheckBoxItems
		{
			get
			{
				if (_CheckBoxItems.Count == 0)
					_CheckBoxItems.Add(new CheckBoxComboBoxItem(null));
				while (_CheckBoxItems.Count <= Items.Count)
				{
					var item = new CheckBoxComboBoxItem(Items[_CheckBoxItems.Count - 1]) { ForeColor = CheckBoxProperties.ForeColor };
					item.CheckedChanged += (s, e) => Invalidate();
					_CheckBoxItems.Add(item);
				}
				return _CheckBoxItems;
			}
		}

		/// <summary>
		/// The checked items, ", "-separated.
		/// </summary>
		public string GetSummary()
		{
			return string.Join(", ", CheckBoxItems.Skip(1).Where(x => x.Checked).Select(x => x.Text));
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			BeginInvoke((Action)(() =>
			{
				DroppedDown = false;
				_Popup.Items.Clear();
				foreach (var item in CheckBoxItems.Skip(1))
					_Popup.Items.Add(new ToolStripControlHost(item) { AutoSize = false, Size = new Size(Math.Max(Width, item.PreferredSize.Width), item.PreferredSize.Height + 2) });
				_Popup.Show(this, 0, Height);
			}));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			string text = e.Index < 0 || (e.State & DrawItemState.ComboBoxEdit) != 0 ? GetSummary() : Items[e.Index].ToString();
			TextRenderer.DrawText(e.Graphics, text, Font, e.Bounds, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}
	}
}
