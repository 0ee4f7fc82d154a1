using System.Windows.Forms;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// The Download Manager: the download tasks of this machine's agent when it is active, else of
	/// this program's own queue, refreshed every two seconds by its model.
	/// </summary>
	internal partial class DownloadManagerForm : Form
	{
		internal readonly DownloadManagerModel Model;

		public DownloadManagerForm(AppEnvironment env)
		{
			InitializeComponent();
			Model = new DownloadManagerModel(listTasks, env);
			Model.ChangeAdapter(env.CreateDownloadAdapter());
			FormClosed += (sender, e) => Model.CloseAllLogForms();
		}
	}
}
