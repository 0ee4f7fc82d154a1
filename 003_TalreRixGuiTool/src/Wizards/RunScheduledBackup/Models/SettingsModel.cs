/*
 * Drives the final page of the run-backup wizard. Load lists each schedule's backup type for the
 * view. Validate rejects the None type. ExecuteAction builds settings from the shared data and
 * submits them through the query executor. It relies on ScheduleGroup having been set by the
 * databases page.
 */
using TalreRix.GuiTool.Wizards.RunScheduledBackup.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup.Models
{
	internal class SettingsModel : WizardPageBaseModel
	{
		private readonly SettingsView _Content;
		private readonly RunBackupNowData _Data;

		#region Page properities.

		public override string Title { get { return "Options"; } }
		public override string Description { get { return "Please specify backup options."; } }

		public override int Key { get { return WizardPage.Settings.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.SelectDatabases.GetHashCode(); } }
		public override int NextPageKey { get { return -1; } }
		public override string ButtonNextText { get { return "Run Backup"; } }

		#endregion

		public SettingsModel(RunBackupNowData data, SettingsView content)
			: base(content)
		{
			this._Data    = data;
			this._Content = content;
		}

		public override void Load(IWizardInformer informer)
		{
			// The list is cleared first, so returning to this page does not append the same types
			// again.
			_Data.AvailableBackupTypes.Clear();
			foreach (ScheduleInfo info in _Data.ScheduleGroup.Schedules)
			{
				_Data.AvailableBackupTypes.Add(info.BackupType);
			}

			base.Load(informer);
			_Content.UpdateView();
		}

		public override bool Validate(IWizardInformer informer)
		{
			if (_Data.SelectedBackupType == StorageSharedTypes.RevBackupType.None)
			{
				informer.ShowInformation("Please select backup type.");
				return false;
			}

			return true;
		}

		public override bool HasAction { get { return true; } }
		public override bool ExecuteAction(IWizardInformer informer)
		{
			RunScheduledBackupSettings settings = _Data.CreateSettings();
			// CreateSettings keeps only the checked databases, so an all-unchecked array gives an
			// empty array here.
			if (settings.Databases == null || settings.Databases.Length == 0)
			{
				informer.ShowInformation("Please specify at least one database to backup.");
				return false;
			}

			// Schedule is null when no schedule in the group has the selected backup type.
			// CreateSettings takes the first match.
			if (settings.Schedule == null)
			{
				informer.ShowInformation("Schedule information was not found.");
				return false;
			}

			ServiceQueryResult result = _Data.QueryExecutor.RunScheduledBackup(settings);
			// Only a non-empty Error string counts as a failed run.
			if (!string.IsNullOrEmpty(result.Error))
			{
				informer.ShowError(result.Error);
				return false;
			}

			return true;
		}
	}
}
