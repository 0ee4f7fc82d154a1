/*
 * Builds its controls in code: a combo of server/database pairs and a list of that database's
 * revisions. UpdateSqlServers flattens the download parameters' servers and databases into
 * _Databases and re-selects the database of the wizard's current revision. Picking a database asks
 * Model to re-extract revisions, so Model must be set before any selection change.
 * UpdateRevisionList then sorts the revisions newest first and re-selects the current one. Picking
 * a revision passes the server's agent id and name, the database name and the revision to the
 * data's SelectCloudRevision.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.Models;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// The databases that have revisions in the storage chosen, and the revisions of the one
	/// selected (newest first); the revision selected is the wizard's revision.
	/// </summary>
	public class SelectCloudRevisionView : UserControl
	{
		private readonly BaseDownloadRestoreWizardData _Data;
		private readonly ComboBox _ComboDatabases;
		private readonly ListBox _ListRevisions;
		/// <summary>
		/// Entry i matches combo item i; both are cleared and filled together, so the combo's
		/// SelectedIndex indexes this list.
		/// </summary>
		private readonly List<KeyValuePair<UmsSqlServerInfo, CloudDatabaseInfo>> _Databases = new List<KeyValuePair<UmsSqlServerInfo, CloudDatabaseInfo>>();
		/// <summary>
		/// Held in list order, newest first, so a list index maps straight to its revision.
		/// </summary>
		private CloudRevisionInfo[] _Revisions = new CloudRevisionInfo[0];

		internal BaseSelectCloudRevisionModel Model { get; set; }

		public SelectCloudRevisionView(BaseDownloadRestoreWizardData data)
		{
			_Data = data;
			Controls.Add(new Label { Text = "Database:", AutoSize = true, Location = new Point(3, 9) });
			_ComboDatabases = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 6), Size = new Size(330, 21) };
			Controls.Add(new Label { Text = "Backups:", AutoSize = true, Location = new Point(3, 38) });
			_ListRevisions = new ListBox { Location = new Point(3, 58), Size = new Size(430, 150) };
			Controls.AddRange(new Control[] { _ComboDatabases, _ListRevisions });
			_ComboDatabases.SelectedIndexChanged += (s, e) => Model.ReextractRevisions((IWizardInformer)ParentForm, SelectedDatabase.Value);
			_ListRevisions.SelectedIndexChanged += (s, e) => SelectRevision();
			Size = new Size(450, 215);
		}

		private KeyValuePair<UmsSqlServerInfo, CloudDatabaseInfo> SelectedDatabase
		{
			// With no selection this yields the default pair, whose Key and Value are both null,
			// which SelectRevision checks for.
			get { return _ComboDatabases.SelectedIndex < 0 ? default(KeyValuePair<UmsSqlServerInfo, CloudDatabaseInfo>) : _Databases[_ComboDatabases.SelectedIndex]; }
		}

		public void UpdateSqlServers()
		{
			_Databases.Clear();
			_ComboDatabases.Items.Clear();
			foreach (var server in _Data.DownloadParameters.Uploads_SqlServers ?? new UmsSqlServerInfo[0])
				foreach (var database in server.Databases ?? new CloudDatabaseInfo[0])
				{
					_Databases.Add(new KeyValuePair<UmsSqlServerInfo, CloudDatabaseInfo>(server, database));
					_ComboDatabases.Items.Add(server.DisplayName + " / " + database.DatabaseName);
				}
			// Matches only when RevisionInfo is initialised, by server Name (not DisplayName) and
			// database name. Setting SelectedIndex raises SelectedIndexChanged, which triggers
			// ReextractRevisions.
			var chosen = _Databases.FindIndex(x => _Data.RevisionInfo.IsInit && x.Key.Name == _Data.RevisionInfo.SqlServerName && x.Value.DatabaseName == _Data.RevisionInfo.DbName);
			if (chosen >= 0)
				_ComboDatabases.SelectedIndex = chosen;
		}

		public void UpdateRevisionList()
		{
			// For example, revisions created at 10:00 and 12:00 UTC are listed 12:00 first, each
			// shown in local time.
			_Revisions = (_Data.DownloadParameters.Uploads_Revisions ?? new CloudRevisionInfo[0]).OrderByDescending(x => x.DateCreatedUtc).ToArray();
			_ListRevisions.Items.Clear();
			foreach (var revision in _Revisions)
				_ListRevisions.Items.Add(string.Format("{0:g}  {1}{2}", revision.DateCreatedUtc.ToLocalTime(), revision.BackupType, revision.IsEncrypted ? " (encrypted)" : string.Empty));
			// Matches by RevisionGuid. With no match, the list keeps no selection.
			var chosen = System.Array.FindIndex(_Revisions, x => x.RevisionGuid == _Data.RevisionInfo.RevisionGuid);
			if (chosen >= 0)
				_ListRevisions.SelectedIndex = chosen;
		}

		private void SelectRevision()
		{
			var database = SelectedDatabase;
			// Both a revision and a database must be selected before the data is updated.
			if (_ListRevisions.SelectedIndex < 0 || database.Value == null)
				return;
			_Data.SelectCloudRevision(database.Key.AgentId, database.Key.Name, database.Value.DatabaseName, _Revisions[_ListRevisions.SelectedIndex]);
		}
	}
}
