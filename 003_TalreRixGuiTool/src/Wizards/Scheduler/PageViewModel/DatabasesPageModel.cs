/*
 * The schedule wizard's first page. It loads the schedule data and the server's database list
 * once, then fills the database view. It requires at least one checked database before moving on.
 * LongLoad marks Load as slow, and the work that touches controls is handed to the form's thread.
 */
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	/// <summary>
	/// First page: the schedule (when it is edited) and the agent's notification settings are
	/// read, and the server's databases listed, off the GUI thread.
	/// </summary>
	internal class DatabasesPageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;
		/// <summary>
		/// Set after the first load, so that returning to this page reuses the data and the list
		/// instead of reading them again.
		/// </summary>
		private bool _Loaded;

		public DatabasesPageModel(ScheduleWizardData data, DatabasesPageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Databases"; } }
		public override string Description { get { return "Select the databases to back up on this schedule."; } }
		public override int Key { get { return WizardPage.Databases.GetHashCode(); } }
		public override int PrevPageKey { get { return -1; } }
		public override int NextPageKey { get { return WizardPage.Schedule.GetHashCode(); } }
		public override bool LongLoad { get { return true; } }

		public override void Load(IWizardInformer informer)
		{
			if (!_Loaded)
			{
				_Data.Load();
				var databases = new DbListRetriever().GetDatabasesForInstance(ParentForm, _Data.SqlServerActor);
				// The error is shown, but the page still loads with whatever list came back.
				if (!string.IsNullOrEmpty(databases.Error))
					informer.ShowError(databases.Error);
				// Databases marked as not existing, and tempdb, are left out of the choices.
				_Data.AllDatabases = databases.Where(x => !x.IsNotExists && x.Name != "tempdb").Select(x => x.Name).ToArray();
				_Loaded = true;
			}
			// Controls must be updated on the thread that owns the form, so the view update and
			// base.Load run through ThreadGuiWorker.Invoke.
			ThreadGuiWorker.Invoke(ParentForm, () =>
			{
				((DatabasesPageView)Content).UpdateView();
				base.Load(informer);
			});
		}

		public override bool Validate(IWizardInformer informer)
		{
			// Counts CheckedDatabases, which the view keeps current, so a checked database the
			// server no longer lists still counts.
			if (_Data.CheckedDatabases.Count == 0)
			{
				informer.ShowInformation("Please specify at least one database to backup.");
				return false;
			}
			return true;
		}
	}
}
