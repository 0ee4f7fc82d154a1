using System.Windows.Forms;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// The Restore Manager: the restore tasks of this machine's agent when it is active, else of
	/// this program's own queue, refreshed every two seconds by its model.
	/// </summary>
	internal partial class RestoreManagerForm : Form
	{
		internal readonly RestoreManagerModel Model;

		public RestoreManagerForm(AppEnvironment env)
		{
			InitializeComponent();
			Model = new RestoreManagerModel(listTasks, env);
			var agent = env.AgentStore.LocalAgent;
			Model.ChangeAdapter(agent != null && agent.Status == AgentStatus.Active ? new DownloadAgentAdapter(agent) : env.CreateTaskQueueAdapter());
			FormClosed += (sender, e) => Model.CloseAllLogForms();
		}
	}
}
