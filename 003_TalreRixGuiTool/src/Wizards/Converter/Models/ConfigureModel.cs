/*
 * Drives the first page of the convert wizard. It seeds the embedded RestoreFileControl with the
 * file, revision and passphrase given to the wizard, then checks the control and the output folder
 * and name template. It builds a ConfigurationConvert from the view and runs _Data.Convert through
 * WizardModel.ExecuteAndMove, which then goes to the result page, and that page reads the outcome
 * from ConvertWizardData.ErrorMessage.
 */
using System.IO;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Wizards.Converter.Views;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.Converter.Models
{
	/// <summary>
	/// The revision file, the revisions to convert and the output; Convert runs the conversion
	/// off the GUI thread and the result follows.
	/// </summary>
	internal class ConfigureModel : WizardPageBaseModel
	{
		private readonly ConvertWizardData _Data;
		private readonly ConfigureView _Content;
		/// <summary>
		/// When the result page sends the user Back after a failure, Load runs again, and this flag
		/// keeps the user's edits in the control from being reset to the original file.
		/// </summary>
		private bool _FileGiven;

		public ConfigureModel(ConvertWizardData data, ConfigureView content)
			: base(content)
		{
			_Data = data;
			_Content = content;
		}

		public override string Title { get { return "Source and output files"; } }

		public override string Description
		{
			get { return "Specify source file, backups to convert and output file name and location."; }
		}

		public override int Key { get { return (int)WizardPage.Configure; } }

		public override int PrevPageKey { get { return -1; } }

		public override int NextPageKey { get { return (int)WizardPage.ProgressAndResult; } }

		public override string ButtonNextText { get { return "&Convert"; } }

		/// <summary>
		/// The file given to the wizard is read once, when the page is first shown.
		/// </summary>
		public override void Load(IWizardInformer informer)
		{
			base.Load(informer);
			if (_FileGiven)
				return;
			_FileGiven = true;
			_Content.RestoreFileControl.SetInstance(_Data.RestoreHelper);
			_Content.RestoreFileControl.Init(_Data.FileName, _Data.RevisionId, _Data.Passphrase);
		}

		public override bool Validate(IWizardInformer informer)
		{
			if (!_Content.RestoreFileControl.ValidateFields())
				return false;
			string message = null;
			// The first failing rule sets the message. The name template is tested against
			// Path.GetInvalidFileNameChars, which include directory separators, so a template such
			// as "db\backup.bak" is rejected with the incorrect-symbols message.
			if (string.IsNullOrEmpty(_Content.TargetFolder))
				message = "Please specify an output folder.";
			else if (string.IsNullOrEmpty(_Content.FileNameTemplate))
				message = "Please specify a SQL Server native backup file name.";
			else if (_Content.FileNameTemplate.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				message = "Backup file name contains incorrect symbols.";
			if (message == null)
				return true;
			informer.ShowInformation(message);
			return false;
		}

		public override bool HasAction { get { return true; } }

		public override bool ExecuteAction(IWizardInformer informer)
		{
			RestoreFileControl control = _Content.RestoreFileControl;
			string targetFolder = _Content.TargetFolder;
			// Path.Combine joins the folder and the template, so "D:\Out" and "db.bak" give
			// "D:\Out\db.bak". PassPhrase stays null unless the control reports that the file
			// needs decrypting.
			var config = new ConfigurationConvert
			{
				OperationType = OperationType.Convert,
				StorageFile = control.FileName,
				BackupFilenameTemplate = Path.Combine(targetFolder, _Content.FileNameTemplate),
				PassPhrase = control.NeedDecrypt ? control.Passphrase : null,
				NeedLogging = RegistryWorker.Instance.InternalVariables.LoggingEnabled,
				RevisionSet = control.GetSelectedRevisions()
			};
			// The move to the result page goes through the NextPageKey lambda passed to
			// ExecuteAndMove, and this method returns false.
			WizardModel.ExecuteAndMove(informer, this, () => _Data.Convert(config, targetFolder), () => NextPageKey);
			return false;
		}
	}
}
