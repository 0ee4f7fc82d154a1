/*
 * Last page of the restore wizard. Each time it loads, it rebuilds the summary text from the
 * shared data. Its Start action queues the restore and stays on the page if queueing reports an
 * error.
 */
using TalreRix.GuiTool.UserControls;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// What the restore will do; Start queues it.
	/// </summary>
	internal class SummaryModel : WizardPageBaseModel
	{
		private readonly RestoreWizardData _Data;
		private readonly ConfirmStepControl _Content;

		public SummaryModel(RestoreWizardData data, ConfirmStepControl content)
			: base(content)
		{
			_Data = data;
			_Content = content;
		}

		public override string Title { get { return "Confirmation"; } }
		public override string Description { get { return "Please review the Summary and click Start."; } }
		public override int Key { get { return (int)WizardPage.Summary; } }
		public override int PrevPageKey { get { return (int)WizardPage.PostActions; } }
		/// <summary>
		/// -1 means no page follows this one.
		/// </summary>
		public override int NextPageKey { get { return -1; } }
		public override string ButtonNextText { get { return "Start"; } }
		public override bool HasAction { get { return true; } }

		public override void Load(IWizardInformer informer)
		{
			// The summary is rebuilt on every Load, so changes made after going back to earlier
			// pages show up here.
			_Content.SetSummaryText(_Data.BuildSummaryInfo(_Content.textSummary));
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			// Nothing on this page can be invalid; problems surface only from Queue.
			return true;
		}

		public override bool ExecuteAction(IWizardInformer informer)
		{
			// Queue returns error text. Null or empty means the restore was queued.
			var error = _Data.Queue();
			if (!string.IsNullOrEmpty(error))
			{
				informer.ShowError(error);
				return false;
			}
			return true;
		}
	}
}
