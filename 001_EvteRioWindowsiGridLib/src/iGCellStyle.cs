using System;
using System.Windows.Forms;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The look and behaviour of the cells of a column. A value that is not set (NotSet) is taken
	/// from the grid: text at the middle left, images at the middle left, editable unless the grid
	/// is read-only.
	/// </summary>
	public class iGCellStyle
	{
		private iGContentAlignment fTextAlign = iGContentAlignment.NotSet;
		private iGContentAlignment fImageAlign = iGContentAlignment.NotSet;
		private iGBool fReadOnly = iGBool.NotSet;
		private iGBool fSingleClickEdit = iGBool.NotSet;
		private iGBool fSelectable = iGBool.NotSet;
		private iGCellType fType = iGCellType.Text;
		private iGCellTypeFlags fTypeFlags = iGCellTypeFlags.None;
		private Type fValueType;
		private ImageList fImageList;

		/// <summary>
		/// The designer code of the forms creates every style with true. A new style has no value
		/// set either way.
		/// </summary>
		public iGCellStyle(bool empty)
		{
		}

		public iGContentAlignment TextAlign
		{
			get { return fTextAlign; }
			set { fTextAlign = value; }
		}

		public iGContentAlignment ImageAlign
		{
			get { return fImageAlign; }
			set { fImageAlign = value; }
		}

		public iGBool ReadOnly
		{
			get { return fReadOnly; }
			set { fReadOnly = value; }
		}

		/// <summary> Whether one click on a check box cell toggles it. </summary>
		public iGBool SingleClickEdit
		{
			get { return fSingleClickEdit; }
			set { fSingleClickEdit = value; }
		}

		/// <summary> Whether the cells can become current; False keeps the mouse and keys off them. </summary>
		public iGBool Selectable
		{
			get { return fSelectable; }
			set { fSelectable = value; }
		}

		public iGCellType Type
		{
			get { return fType; }
			set { fType = value; }
		}

		public iGCellTypeFlags TypeFlags
		{
			get { return fTypeFlags; }
			set { fTypeFlags = value; }
		}

		/// <summary> The images the cells show by their ImageIndex; null takes the grid's ImageList. </summary>
		public ImageList ImageList
		{
			get { return fImageList; }
			set { fImageList = value; }
		}

		/// <summary> The type of the values of the cells; a value set to a cell is not converted to it. </summary>
		public Type ValueType
		{
			get { return fValueType; }
			set { fValueType = value; }
		}
	}
}
