/*
 * Wizard page for when backups run, between Databases and Destination. Load fills the schedule
 * view, and Validate checks the schedules for each backup type in ScheduleWizardData.Schedules.
 */
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	internal class SchedulePageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;

		public SchedulePageModel(ScheduleWizardData data, SchedulePageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Schedule"; } }
		public override string Description { get { return "Specify when the backups are made."; } }
		public override int Key { get { return WizardPage.Schedule.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.Databases.GetHashCode(); } }
		public override int NextPageKey { get { return WizardPage.Destination.GetHashCode(); } }

		public override void Load(IWizardInformer informer)
		{
			((SchedulePageView)Content).UpdateView();
			base.Load(informer);
		}

		/// <summary>
		/// The full backup needs a weekday; each periodic backup that is on needs its frequency.
		/// </summary>
		public override bool Validate(IWizardInformer informer)
		{
			// Schedules is indexed by BackupType cast to int. A DaysFrequency of 0 means no day is
			// set for the full backup.
			if (_Data.Schedules[(int)BackupType.Full].DaysFrequency == 0)
			{
				informer.ShowInformation("Please select the days of the full backup.");
				return false;
			}
			// The names are read with the same index as Schedules, so index 0 must be the full
			// backup, 1 the differential and 2 the transaction log.
			string[] names = { "full", "differential", "transaction log" };
			for (int i = 0; i < names.Length; i++)
			{
				var schedule = _Data.Schedules[i];
				// A disabled schedule passes whatever its frequency. An enabled one with a
				// frequency of 0 or less stops the page: for example, index 1 with Frequency 0
				// gives "Please enter how often the differential backup is made."
				if (schedule.Enabled && !(schedule.Frequency > 0))
				{
					informer.ShowInformation(string.Format("Please enter how often the {0} backup is made.", names[i]));
					return false;
				}
			}
			return true;
		}
	}
}
