using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Download
{
	/// <summary>
	/// The Download wizard's choices: the agent that downloads (else this program's queue), the
	/// uploaded revision and the locations it can come from, where it is saved and what follows.
	/// </summary>
	public class DownloadWizardData : BaseDownloadRestoreWizardData
	{
		private readonly AppEnvironment _Env;

		public Form ParentForm { get; private set; }

		public DownloadWizardData(AppEnvironment env, AgentWrapper agent, SqlServerInfo sqlServerInfo, SmallLocationInfo[] canDownloadFrom, RestoringRevisionInfo revisionInfo)
			: base(env, revisionInfo)
		{
			_Env = env;
			SqlServerInfo = sqlServerInfo;
			CanDownloadFrom = canDownloadFrom;
			DownloadParameters = new DownloadSettings();
			ChangeAgent(agent);
		}

		public void SetParentForm(Form form)
		{
			ParentForm = form;
		}

		/// <summary>
		/// The download keeps no passphrase of its own: the one given is the revision's.
		/// </summary>
		public bool ValidateRevisionPassphrase(IWizardInformer informer, bool useRestorePassphrase)
		{
			return base.ValidateRevisionPassphrase(informer, false);
		}
	}
}
