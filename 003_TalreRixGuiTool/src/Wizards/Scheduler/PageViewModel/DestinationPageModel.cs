/*
 * Wizard page for the backup destination between Schedule and RunScript. Validate checks the
 * folder, the file name template and, with encryption on, the passphrase and its confirmation, and
 * reports only the first problem it finds in that order. After that, ExecuteAction asks the query
 * executor whether the folder exists.
 */
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	/// <summary>
	/// Where and how the backups are written; the folder is the agent computer's and must be
	/// there.
	/// </summary>
	internal class DestinationPageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;

		public DestinationPageModel(ScheduleWizardData data, DestinationPageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Destination"; } }
		public override string Description { get { return "Specify where the backups are stored."; } }
		public override int Key { get { return WizardPage.Destination.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.Schedule.GetHashCode(); } }
		public override int NextPageKey { get { return WizardPage.RunScript.GetHashCode(); } }

		public override void Load(IWizardInformer informer)
		{
			((DestinationPageView)Content).UpdateView();
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			// The message stays null when every check passes, so one test at the end decides both
			// the report and the result.
			string message = null;
			if (string.IsNullOrEmpty(_Data.BackupRootFolder))
				message = "Please specify the folder the backups are stored in.";
			else if (string.IsNullOrEmpty(_Data.Template))
				message = "Please specify the file name template.";
			else if (_Data.Encrypt && string.IsNullOrEmpty(_Data.Passphrase))
				message = "Please enter the passphrase.";
			else if (_Data.Encrypt && _Data.Passphrase != _Data.PassphraseConfirm)
				message = "The passphrase and its confirmation differ.";
			if (message != null)
				informer.ShowInformation(message);
			return message == null;
		}

		public override bool HasAction { get { return true; } }

		public override bool ExecuteAction(IWizardInformer informer)
		{
			var result = _Data.QueryExecutor.IsPathExists(_Data.BackupRootFolder, false);
			// Either an error or a false answer fails the page. Without error text, the message
			// names the folder, e.g. "The folder 'D:\Backups' does not exist on the agent's
			// computer."
			if (!string.IsNullOrEmpty(result.Error) || !result.Value)
			{
				informer.ShowError(result.Error ?? string.Format("The folder '{0}' does not exist on the agent's computer.", _Data.BackupRootFolder));
				return false;
			}
			return true;
		}
	}
}
