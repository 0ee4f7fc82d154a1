using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Utils
{
	/// <summary>
	/// Keeps a dialog's size in the user's registry under a name of its own.
	/// </summary>
	internal class SizeSaver
	{
		public static readonly SizeSaver Instance = new SizeSaver();

		/// <summary>
		/// A size never kept, or smaller than the form's minimum, leaves the form as it is.
		/// </summary>
		public void LoadSize(Form form, string name)
		{
			using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
			{
				if (key == null) return;
				var size = new Size(System.Convert.ToInt32(key.GetValue(name + "_width", 0)), System.Convert.ToInt32(key.GetValue(name + "_height", 0)));
				if (size.Width >= form.MinimumSize.Width && size.Height >= form.MinimumSize.Height && size.Width > 0 && size.Height > 0)
					form.Size = size;
			}
		}

		public void SaveSize(Form form, string name)
		{
			using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
			{
				if (key == null || form.WindowState != FormWindowState.Normal) return;
				key.SetValue(name + "_width", form.Width);
				key.SetValue(name + "_height", form.Height);
			}
		}
	}
}
