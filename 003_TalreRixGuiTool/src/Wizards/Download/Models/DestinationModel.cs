/*
 * Validates the folder typed into the view in stages: it must not be empty, then the actor's own
 * check must raise no objection. Only then is the folder stored in DownloadWizardData with one
 * trailing separator, and the data switched into download mode. When the data is Immutable, Back
 * is unavailable (-1); otherwise it returns to revision selection.
 */
using TalreRix.GuiTool.Wizards.Download.Pages;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// The folder the revision's copy is saved into, on the computer that downloads it (the
	/// agent's), which must be able to write there.
	/// </summary>
	internal class DestinationModel : WizardPageBaseModel
	{
		private readonly DownloadWizardData _Data;

		public DestinationModel(DownloadWizardData data, DestinationView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Destination"; } }

		public override string Description { get { return "Specify the folder to save the downloaded backup in"; } }

		public override int Key { get { return (int)WizardPage.Destination; } }

		public override int PrevPageKey { get { return _Data.Immutable ? -1 : (int)WizardPage.SelectRevision; } }

		public override int NextPageKey { get { return (int)WizardPage.PostActions; } }

		public override bool Validate(IWizardInformer informer)
		{
			var folder = ((DestinationView)Content).Folder;
			if (string.IsNullOrEmpty(folder))
			{
				informer.ShowInformation("Please specify the folder.");
				return false;
			}
			var check = _Data.Actor.CanSaveDownloadedFilesToFolder(folder);
			// Error takes precedence over Value. A non-empty Value is also treated as a refusal,
			// so the folder is accepted only when both are empty.
			var refusal = !string.IsNullOrEmpty(check.Error) ? check.Error : check.Value;
			if (!string.IsNullOrEmpty(refusal))
			{
				informer.ShowError(refusal);
				return false;
			}
			// TrimEnd removes every trailing DirectorySeparatorChar before one is added back, so
			// "C:\Backups\\" and "C:\Backups" both become "C:\Backups\".
			_Data.TargetPath = folder.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			// Download mode is set only after the folder passed every check.
			_Data.SetDownloadMode(true);
			return true;
		}
	}
}
