using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;
using System;
using System.Collections.Generic;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup
{
	internal class RunBackupNowData
	{
		public readonly SqlServerItem SqlServerActor;
		public readonly IServiceManager_10 QueryExecutor;

		/// <summary>
		/// Initialized by Databases.Load.
		/// </summary>
		public bool[] CheckedDatabases;
		/// <summary>
		/// Initialized by Databases.Load.
		/// </summary>
		public ScheduleGroup ScheduleGroup;

		/// <summary>
		/// Gets filled in by Settings.Load from ScheduleGroup.Schedules.
		/// </summary>
		public List<RevBackupType> AvailableBackupTypes;
		/// <summary>
		/// Selected from Wizard.
		/// </summary>
		public RevBackupType SelectedBackupType;
		/// <summary>
		/// User selects this to do pre-backup script execution.
		/// </summary>
		public bool ExecutePreBackupScript;
		/// <summary>
		/// User selects this thwe backup to start a new backupset.
		/// </summary>
		public bool StartNewBackupset;

		/// <summary>
		/// Used to get the ScheduleGroup for this backup. The group will be queried from service.
		/// MUST not be equal −1.
		/// </summary>
		public int ScheduleGroupId;
		/// <summary>
		/// Controls initial selection of databases.
		/// Must be −1 if all databases should be backed up when wizard starts.
		/// </summary>
		public readonly int InitiallySelectedDbId;

		/// <summary>
		/// Constructor to be used when data will be queried from service.
		/// </summary>
		public RunBackupNowData(SqlServerItem sqlServer, int groupId, int initiallySelectedDbId)
			: this(sqlServer)
		{
			InitiallySelectedDbId = initiallySelectedDbId;
			ScheduleGroupId = groupId;
		}

		/// <summary>
		/// Constructor to be used when data is already retrieved from service.
		/// </summary>
		public RunBackupNowData(SqlServerItem sqlServer, ScheduleGroup scheduleGroup)
			: this(sqlServer)
		{
			ScheduleGroup = scheduleGroup;
			// All databases start checked, matching the -1 case of InitiallySelectedDbId in
			// Databases.Load.
			CheckedDatabases = new Boolean[ScheduleGroup.Databases.Length];
			for (int i = 0; i < CheckedDatabases.Length; i++)
			{
				CheckedDatabases[i] = true;
			}
		}

		private RunBackupNowData(SqlServerItem sqlServer)
		{
			SqlServerActor = sqlServer;
			// Failing here keeps every page from having to check QueryExecutor for null.
			QueryExecutor = sqlServer.Agent.QueryExecutor;
			if (QueryExecutor == null)
				throw new NullReferenceException("QueryExecutor");

			AvailableBackupTypes = new List<RevBackupType>();
			// Full is the default, so Settings.Validate only fails if the view sets the type to
			// Undefined.
			SelectedBackupType = RevBackupType.Full;
		}

		public RunScheduledBackupSettings CreateSettings()
		{
			ScheduleInfo schedule = null;
			// The first schedule with the selected type wins; if none match, schedule stays null
			// and SettingsModel rejects the request.
			foreach (ScheduleInfo info in ScheduleGroup.Schedules)
			{
				if (info.BackupType == SelectedBackupType)
				{
					schedule = info;
					break;
				}
			}

			var dbs = new List<DatabaseToScheduleInfo>();
			for (int i = 0; i < ScheduleGroup.Databases.Length; i++)
			{
				// Relies on CheckedDatabases having the same length and order as
				// ScheduleGroup.Databases.
				if (CheckedDatabases[i])
					dbs.Add(ScheduleGroup.Databases[i]);
			}

			return new RunScheduledBackupSettings
			{
				ExecPreBackupScript = schedule != null && schedule.PreBackupScriptEnabled ? ExecutePreBackupScript : false,
				StartNewBackupset = StartNewBackupset && SelectedBackupType == RevBackupType.Full,
				Schedule = schedule,
				Databases = dbs.ToArray()
			};
		}
	}
}
