/*
 * Builds the two-page convert wizard: the configure page and the result page share one
 * ConvertWizardData and are stored under their own Key, so navigation finds them through
 * PrevPageKey and NextPageKey.
 */
using TalreRix.GuiTool.Wizards.Converter.Models;
using TalreRix.GuiTool.Wizards.Converter.Views;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Converter
{
	/// <summary>
	/// The pages of WizardPage: Configure (file, revisions, output), then ProgressAndResult.
	/// </summary>
	public class ConvertWizardModel : WizardModelBase
	{
		private readonly ConvertWizardData _Data;

		public ConvertWizardModel(ConvertWizardData data)
		{
			_Data = data;
		}

		protected override void FillPages()
		{
			WizardPageBaseModel page = new ConfigureModel(_Data, new ConfigureView());
			Pages.Add(page.Key, page);

			page = new ResultModel(_Data, new SimpleTextPage());
			Pages.Add(page.Key, page);
		}
	}
}
