/*
 * Caches the default data and log folders per SQL Server instance, querying the server only on the
 * first request for that instance. Keys ignore case, so instance names differing only in case
 * share one entry.
 */
using System;
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Restoring;

namespace TalreRix.GuiTool.UiHelpers.RestoreWizard
{
	/// <summary>
	/// The default data and log folders of each SQL Server asked, read from it once.
	/// </summary>
	public class DataFolderRegistry
	{
		private readonly Dictionary<string, SqlServerDataFolders> _Folders = new Dictionary<string, SqlServerDataFolders>(StringComparer.OrdinalIgnoreCase);

		public SqlServerDataFolders GetDataFolders(ConnectionSettings connectionSettings)
		{
			SqlServerDataFolders folders;
			// A cache hit returns the stored folders even when the caller's credentials differ
			// from those first used.
			if (_Folders.TryGetValue(connectionSettings.Instance, out folders))
				return folders;
			// Queries the master database of the same instance with the same credentials, whatever
			// Database the caller set.
			var master = new ConnectionSettings { Instance = connectionSettings.Instance, Database = "master", OwnAuth = connectionSettings.OwnAuth, Login = connectionSettings.Login, Password = connectionSettings.Password };
			using (var adapter = RestoreStarter.OpenAdapter(master))
			{
				var pair = adapter.GetDefaultDataAndLogFolders();
				folders = new SqlServerDataFolders { Data = pair.Value1, Log = pair.Value2 };
			}
			// Stored only after a successful read; if opening or querying throws, nothing is
			// cached and the next call tries again.
			_Folders[connectionSettings.Instance] = folders;
			return folders;
		}
	}
}
