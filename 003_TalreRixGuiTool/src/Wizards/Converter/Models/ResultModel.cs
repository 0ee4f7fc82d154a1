/*
 * Shows how the conversion ended: an empty ErrorMessage in ConvertWizardData means success, and
 * any other text becomes the page body with the title "Failed". After a success both page keys are
 * -1 and Cancel is hidden, so Finish is the only way out.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Converter.Models
{
	internal class ResultModel : WizardPageBaseModel
	{
		private readonly ConvertWizardData _Data;
		private readonly SimpleTextPage _Content;

		public ResultModel(ConvertWizardData data, SimpleTextPage content)
			: base(content)
		{
			_Data = data;
			_Content = content;
		}

		public override string Title
		{
			// The title and the body text both depend on the same ErrorMessage test, so they
			// always agree.
			get { return string.IsNullOrEmpty(_Data.ErrorMessage) ? "Success" : "Failed"; }
		}

		public override string Description { get { return string.Empty; } }

		public override int Key { get { return (int)WizardPage.ProgressAndResult; } }

		/// <summary>
		/// Back leads to the configuration again after a failure.
		/// </summary>
		public override int PrevPageKey
		{
			get { return string.IsNullOrEmpty(_Data.ErrorMessage) ? -1 : (int)WizardPage.Configure; }
		}

		public override int NextPageKey { get { return -1; } }

		public override string ButtonNextText { get { return "&Finish"; } }

		public override bool ButtonCancelVisible { get { return false; } }

		public override void Load(IWizardInformer informer)
		{
			_Content.UpdateView(string.IsNullOrEmpty(_Data.ErrorMessage)
				? "The selected backups were successfully converted. Click Finish to close the wizard."
				: _Data.ErrorMessage);
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			// Finish is never blocked on this page.
			return true;
		}
	}
}
