using System.Windows.Forms;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// Where the database's files go and whether an existing database is overwritten; the
	/// restore's actor (the agent, or this program) checks the options against the target server.
	/// </summary>
	internal class BasicRestoreOptionsModel : WizardPageBaseModel
	{
		private readonly RestoreWizardData _Data;
		private readonly RestoreOptionsControl _View;

		public BasicRestoreOptionsModel(RestoreWizardData data, RestoreOptionsControl view)
			: base(view)
		{
			_Data = data;
			_View = view;
		}

		public override string Title { get { return "Restore options"; } }
		public override string Description { get { return "Specify where the database files are restored."; } }
		public override int Key { get { return (int)WizardPage.BasicRestoreOptions; } }
		public override int PrevPageKey { get { return (int)(_Data.RevisionInfo.SourceType == SharedLocalBLL.DAL.RevSourceType.LocalFile ? WizardPage.SelectLocalRevision : WizardPage.DownloadDestination); } }
		public override int NextPageKey { get { return (int)WizardPage.AdvancedRestoreOptions; } }
		public override bool LongLoad { get { return true; } }

		/// <summary>
		/// The backup's files, as the target server lists them, renamed after the target database
		/// where the option is on; and the target database as it stands.
		/// </summary>
		public override void Load(IWizardInformer informer)
		{
			var message = _Data.LoadRestoreOptions();
			if (message != null)
				informer.Show(message);
			ThreadGuiWorker.Invoke(_View.ParentForm, () => _View.LoadContent(_Data));
		}

		public override bool Validate(IWizardInformer informer)
		{
			var result = _Data.Actor.CanRestoreWithOptions(_Data.ConnectionSettings, _Data.RestoringSettings);
			if (!string.IsNullOrEmpty(result.Error))
			{
				informer.ShowError(result.Error);
				return false;
			}
			if (!string.IsNullOrEmpty(result.Value))
			{
				informer.ShowWarning(result.Value);
				return false;
			}
			return true;
		}
	}
}
