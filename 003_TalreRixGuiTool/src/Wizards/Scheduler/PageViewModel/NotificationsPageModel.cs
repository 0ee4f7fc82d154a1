/*
 * The schedule wizard's last page. It shows the notification view, accepts any state, and on
 * Finish saves the collected schedule data through ScheduleWizardData.Save.
 */
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	/// <summary>
	/// Last page: the agent's notifications as they are set; Finish saves the schedule to the
	/// agent, whose refusal keeps the wizard open.
	/// </summary>
	internal class NotificationsPageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;

		public NotificationsPageModel(ScheduleWizardData data, LastPageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Notifications"; } }
		public override string Description { get { return "The e-mail notifications of the agent."; } }
		public override int Key { get { return WizardPage.Notifications.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.Credentials.GetHashCode(); } }
		/// <summary>
		/// -1 means no page follows; together with ButtonNextText, this turns Next into Finish.
		/// </summary>
		public override int NextPageKey { get { return -1; } }
		public override string ButtonNextText { get { return "&Finish"; } }

		public override void Load(IWizardInformer informer)
		{
			((LastPageView)Content).UpdateView();
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}

		public override bool HasAction { get { return true; } }

		public override bool ExecuteAction(IWizardInformer informer)
		{
			// Only ApplicationException is caught: its message is shown and false is returned, so
			// the wizard stays on this page. Other exceptions are not handled here.
			try
			{
				_Data.Save();
			}
			catch (System.ApplicationException ex)
			{
				informer.ShowError(ex.Message);
				return false;
			}
			return true;
		}
	}
}
