using System.Windows.Forms;
using TalreRix.GuiTool.UserControls;

namespace TalreRix.GuiTool.Wizards.Converter.Views
{
	/// <summary>
	/// The revision file and its revisions (RestoreFileControl), the output folder and the
	/// native backup's file name template.
	/// </summary>
	internal partial class ConfigureView : UserControl
	{
		public ConfigureView()
		{
			InitializeComponent();
		}

		public RestoreFileControl RestoreFileControl
		{
			get { return restoreFileControl; }
		}

		public string TargetFolder
		{
			get { return textTargetFolder.Text.TrimEnd(); }
		}

		public string FileNameTemplate
		{
			get { return textFileName.Text.Trim(); }
		}
	}
}
