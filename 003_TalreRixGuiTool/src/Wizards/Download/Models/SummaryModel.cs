/*
 * Shows the last page of the Download wizard, where the user checks a summary and clicks Start. On
 * each load it asks the shared DownloadWizardData for the summary text, passing the page's summary
 * text box, and displays that text before the base load runs. Back leads to the PostActions page.
 */
using System;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.GuiTool.UserControls;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// Summary view of the Download wizard.
	/// </summary>
	internal class SummaryModel: WizardPageBaseModel
	{
		private readonly DownloadWizardData _Data;
        private readonly ConfirmStepControl _Content;

		#region WizardPageBaseModel Members

		public override string Title
		{
			get { return "Confirmation"; }
		}

		public override string Description
		{
			get { return "Please review the Summary and click Start."; }
		}

        public override Int32 Key
		{
			get
			{
				return Convert.ToInt32(WizardPage.Summary);
			}
		}

		public override Int32 PrevPageKey
		{
			get
			{
				return Convert.ToInt32(WizardPage.PostActions);
			}
		}

		public override Int32 NextPageKey
		{
			get
			{
				// -1 is returned here instead of a WizardPage value, unlike Key and PrevPageKey.
				return -1;
			}
		}

		public override string ButtonNextText
		{
			get { return "Start"; }
		}

		#endregion


        public SummaryModel(DownloadWizardData data, ConfirmStepControl content)
            : base(content)
        {
			_Data = data;
            _Content = content;
        }


		#region WizardPageBaseModel Members

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}

		public override void Load(IWizardInformer informer)
		{
			// The summary is rebuilt on every Load, so it reflects whatever _Data holds when the
			// page is shown.
			string summary = _Data.BuildSummaryInfo(_Content.textSummary);
            _Content.SetSummaryText(summary);

			base.Load(informer);
		}

        public override bool HasAction
        {
            get 
            {
                return true;
            }
        }

		/// <summary>
		/// This only reports success and does no work here.
		/// </summary>
		public override bool ExecuteAction(IWizardInformer informer)
		{
            return true;
		}

		#endregion

	}
}
