using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Restore.Views;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// The backup file and its revision to restore, with the file's passphrase. The file is read
	/// where the restore runs (the agent's machine, or this one).
	/// </summary>
	internal class SelectLocalRevisionModel : WizardPageBaseModel
	{
		private readonly RestoreWizardData _Data;
		private readonly SelectBackupFileView _View;

		public SelectLocalRevisionModel(RestoreWizardData data, SelectBackupFileView view)
			: base(view)
		{
			_Data = data;
			_View = view;
			_View.FileWasChanged += (sender, e) => AnalyzeFile(e.Value);
		}

		public override string Title { get { return "Backup file"; } }
		public override string Description { get { return "Choose the backup file and the backup to restore."; } }
		public override int Key { get { return (int)WizardPage.SelectLocalRevision; } }
		public override int PrevPageKey { get { return (int)(_Data.Immutable ? WizardPage.SelectDb : WizardPage.SelectSourceType); } }
		public override int NextPageKey { get { return (int)WizardPage.BasicRestoreOptions; } }

		/// <summary>
		/// A revision given to the wizard has its file read at once.
		/// </summary>
		public override void Load(IWizardInformer informer)
		{
			if (!string.IsNullOrEmpty(_Data.RevisionInfo.FileName) && _Data.RevisionInfo.LocalRevisionSet == null)
				_View.ChangeFileName(_Data.RevisionInfo.FileName);
			base.Load(informer);
		}

		private void AnalyzeFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
				return;
			var helper = _Data.RestoreHelper;
			var revision = _Data.RevisionInfo.RevisionGuid;
			ThreadWorker.CreateBackgroundThread(() =>
			{
				var result = helper.AnalyzeFile(fileName, revision);
				ThreadGuiWorker.Invoke(_View, () =>
				{
					if (result.Type == StorageSharedTypes.ResultType.Failed)
						_View.OnFail(result.Error);
					else
					{
						_Data.LoadRevisionFile(result.FileInfo);
						_View.OnSuccess();
					}
				});
			}).Start();
		}

		/// <summary>
		/// A revision is chosen, and the passphrase opens it.
		/// </summary>
		public override bool Validate(IWizardInformer informer)
		{
			string message = null;
			if (!_Data.RevisionInfo.IsInit)
				message = "Please select the backup to restore.";
			else if (_Data.RevisionInfo.NeedDecrypt && string.IsNullOrEmpty(_Data.PassPhrase))
				message = "Please specify the passphrase to decrypt the database backup.";
			else if (!_Data.IsPassphraseValid())
				message = "Incorrect passphrase specified.";
			if (message != null)
			{
				informer.ShowInformation(message);
				return false;
			}
			return true;
		}
	}
}
