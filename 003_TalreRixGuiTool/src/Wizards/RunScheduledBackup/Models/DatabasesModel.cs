/*
 * Drives the first page of the run-backup wizard. On its first load it fetches the schedule group
 * from the service and fills the shared RunBackupNowData with one check flag per database. It then
 * refreshes the view on the GUI thread. Validate requires at least one checked database.
 * ExecuteAction checks permissions through SecurityHelper, using the server's own connection
 * settings and a master-database connection built from the first schedule's backup credentials.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.RunScheduledBackup.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup.Models
{
	internal class DatabasesModel : WizardPageBaseModel
	{
		#region Page properities.

		public override string Title { get { return "Databases"; } }
		public override string Description { get { return "Select databases you want to backup. Only databases from the specified schedule can be backed up."; } }

		public override Int32 Key { get { return WizardPage.SelectDatabases.GetHashCode(); } }
		/// <summary>
		/// Returns -1 for the previous page, the same value SettingsModel returns as its next-page
		/// key.
		/// </summary>
		public override Int32 PrevPageKey { get { return -1; } }
		public override Int32 NextPageKey { get { return WizardPage.Settings.GetHashCode(); } }

		#endregion

		private readonly DatabasesView _Content;
		private readonly RunBackupNowData _Data;
		
		public DatabasesModel(RunBackupNowData data, DatabasesView content)
			: base(content)
		{
			this._Data    = data;
			this._Content = content;
		}

		public override Boolean Validate(IWizardInformer informer)
		{
			// A null flag array, left by a failed or empty load, counts as no selection, so the
			// page cannot advance.
			bool hasSelectedDbs = _Data.CheckedDatabases != null && _Data.CheckedDatabases.Any(x => x);
			if (!hasSelectedDbs)
			{
				informer.ShowInformation("Please specify at least one database to backup.");
				return false;
			}

			return true;
		}

		public override Boolean LongLoad { get { return true; } }
		public override void Load(IWizardInformer informer)
		{
			// The query runs only while the group is unset. The pre-fetched constructor of
			// RunBackupNowData already supplies the group and flags, and revisiting the page keeps
			// the user's checks.
			if (_Data.ScheduleGroup == null)
			{
				ServiceQueryResult<ScheduleGroup> result = _Data.QueryExecutor.GetScheduleById(_Data.ScheduleGroupId, true);
				// An error message ends Load here, before the view update and base.Load below.
				if (!String.IsNullOrEmpty(result.Error))
				{
					informer.ShowError(result.Error);
					return;
				}

				_Data.ScheduleGroup = result.Value;
				if (_Data.ScheduleGroup == null)
					return;

				// The flags run parallel to Databases and all start false. For example,
				// InitiallySelectedDbId 7 with database ids [3, 7, 9] yields [false, true, false].
				// If no id matches, nothing is checked.
				_Data.CheckedDatabases = new Boolean[_Data.ScheduleGroup.Databases.Length];
				if (_Data.InitiallySelectedDbId >= 0)
				{
					for (int i = 0; i < _Data.ScheduleGroup.Databases.Length; i++)
					{
						DatabaseToScheduleInfo db = _Data.ScheduleGroup.Databases[i];
						if (db.DatabaseId == _Data.InitiallySelectedDbId)
						{
							_Data.CheckedDatabases[i] = true;
							break;
						}
					}
				}
				else
				{
					// A negative InitiallySelectedDbId checks every database.
					for (int i = 0; i < _Data.CheckedDatabases.Length; i++)
					{
						_Data.CheckedDatabases[i] = true;
					}
				}
			}

			// Load runs as a long load, so the view update and showing it are marshalled to the GUI
			// thread.
			ThreadGuiWorker.Invoke(ParentForm, () =>
			{
				_Content.UpdateView();
				base.Load(informer);
			});
		}

		public override Boolean HasAction { get { return true; } }
		public override Boolean ExecuteAction(IWizardInformer informer)
		{
			SqlServerItem serverItem = _Data.SqlServerActor;

			SqlServerInfo sqlServerInfo = serverItem.SqlServerInfo;
			ConnectionSettings osqlConnection = sqlServerInfo.GetConnectionSettings(true);

			// The master connection takes its credentials from the first schedule, so Schedules
			// must hold at least one entry or this index throws.
			ScheduleInfo scheduleInfo = _Data.ScheduleGroup.Schedules[0];
			var osqlConnectionForServiceMaster = new ConnectionSettings
			{
				Instance = sqlServerInfo.Name,
				Login    = scheduleInfo.BackupLogin,
				Password = scheduleInfo.BackupPwd,
				OwnAuth  = scheduleInfo.WinAuth,
				Database = "master"
			};

			Boolean result = SecurityHelper.CanPerformOperation(informer,
				serverItem.Agent, 
				osqlConnection, osqlConnectionForServiceMaster,
				true);

			return result;
		}
	}
}
