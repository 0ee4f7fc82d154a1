using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	/// <summary>
	/// The folder to save the downloaded backup in.
	/// </summary>
	public partial class DestinationView : UserControl
	{
		public DestinationView(DownloadWizardData data)
		{
			InitializeComponent();
			textFolder.Text = string.IsNullOrEmpty(data.TargetPath) ? string.Empty : System.IO.Path.GetDirectoryName(data.TargetPath);
		}

		public string Folder
		{
			get { return textFolder.Text.Trim(); }
		}
	}
}
