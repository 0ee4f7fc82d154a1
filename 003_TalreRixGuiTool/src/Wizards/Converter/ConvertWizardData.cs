using System;
using System.Windows.Forms;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.Converter
{
	/// <summary>
	/// The revision file to convert, its passphrase, the revisions chosen and where the native
	/// backups go; Convert hands them to the same conversion as ConvertWizard
	/// (ConsoleFsAdapterForRestore.StartConvert).
	/// </summary>
	public class ConvertWizardData
	{
		public readonly string FileName;
		public readonly Guid RevisionId;
		public readonly string Passphrase;

		public ConsoleFsAdapterForRestore RestoreHelper { get; private set; }

		/// <summary>
		/// Empty when the conversion went through.
		/// </summary>
		public string ErrorMessage { get; private set; }

		public ConvertWizardData(string fileName, Guid revisionId, string passphrase)
		{
			FileName = fileName;
			RevisionId = revisionId;
			Passphrase = passphrase;
		}

		/// <summary>
		/// The adapter shows its dialogs and errors on the wizard's window.
		/// </summary>
		public void SetParentForm(Form form)
		{
			RestoreHelper = new ConsoleFsAdapterForRestore(form);
		}

		/// <summary>
		/// Creates the output folder when it is missing, then converts; a failure the adapter
		/// has already shown leaves ErrorMessage set too.
		/// </summary>
		public void Convert(ConfigurationConvert config, string targetFolder)
		{
			ErrorMessage = string.Empty;
			if (!System.IO.Directory.Exists(targetFolder))
				System.IO.Directory.CreateDirectory(targetFolder);
			if (!RestoreHelper.StartConvert(config))
				ErrorMessage = "The selected backups were not converted.";
		}
	}
}
