using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Queries to a SQL Server over one connection; a connection given to it stays its owner's.
	/// </summary>
	public class SqlAdapter : IDisposable
	{
		private readonly SqlConnection _Connection;
		private readonly bool _OwnsConnection;

		public SqlAdapter(string connectionString)
		{
			_Connection = new SqlConnection(connectionString);
			_OwnsConnection = true;
		}

		public SqlAdapter(SqlConnection connection)
		{
			_Connection = connection;
		}

		/// <summary>
		/// An empty login is Windows authentication.
		/// </summary>
		public SqlAdapter(string instance, string database, string login, string password)
			: this(new ConnectionSettings { Instance = instance, OwnAuth = string.IsNullOrEmpty(login), Login = login, Password = password }.GetSqlConnectionString(database))
		{
		}

		public SqlAdapter(SqlServerInfo info)
			: this(info.GetConnectionString())
		{
		}

		public void Open()
		{
			_Connection.Open();
		}

		/// <summary>
		/// @@microsoftversion holds the major version in its top byte, the minor in the next and
		/// the build in the low word.
		/// </summary>
		public static Version GetSqlVersion(int microsoftVersion)
		{
			return new Version((microsoftVersion >> 24) & 0xFF, (microsoftVersion >> 16) & 0xFF, microsoftVersion & 0xFFFF);
		}

		/// <summary>
		/// The instances that SQL Server setup recorded in this machine's registry, as names to
		/// connect with: "host" for the default instance, "host\name" for a named one.
		/// </summary>
		public static List<string> GetLocalInstances()
		{
			var instances = new List<string>();
			using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
			{
				if (key == null)
					return instances;
				foreach (var name in key.GetValueNames())
					instances.Add(string.Compare(name, "MSSQLSERVER", true) == 0
						? Environment.MachineName
						: Environment.MachineName + "\\" + name);
			}
			return instances;
		}

		public List<LiveDbProperties> GetDbListWithProperties()
		{
			var result = new List<LiveDbProperties>();
			using (var command = new SqlCommand("SELECT name, state, is_read_only, is_in_standby FROM sys.databases", _Connection))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					result.Add(new LiveDbProperties
					{
						Name = reader.GetString(0),
						State = (DatabaseState)Convert.ToInt32(reader.GetValue(1)),
						IsReadOnly = Convert.ToBoolean(reader.GetValue(2)),
						IsInStandBy = Convert.ToBoolean(reader.GetValue(3))
					});
				}
			}
			return result;
		}

		/// <summary>
		/// Backing up and restoring any database takes the sysadmin role.
		/// </summary>
		public bool CanBackupAndRestore()
		{
			using (var command = new SqlCommand("SELECT IS_SRVROLEMEMBER('sysadmin')", _Connection))
				return Convert.ToInt32(command.ExecuteScalar()) == 1;
		}

		public string GetDefaultBackupFolder()
		{
			using (var command = new SqlCommand("SELECT SERVERPROPERTY('InstanceDefaultBackupPath')", _Connection))
			{
				var value = command.ExecuteScalar();
				return value == null || value is DBNull ? string.Empty : (string)value;
			}
		}

		/// <summary>
		/// BACKUP DATABASE (LOG for a transaction log backup) into the file, which it replaces;
		/// WITH DIFFERENTIAL for a differential backup, COPY_ONLY as asked.
		/// </summary>
		public void Backup(string database, string fileName, RevBackupType backupType, bool copyOnly)
		{
			var options = new List<string> { "INIT" };
			if (backupType == RevBackupType.Differential)
				options.Add("DIFFERENTIAL");
			if (copyOnly)
				options.Add("COPY_ONLY");
			string text = string.Format("BACKUP {0} @database TO DISK = @file WITH {1}",
				backupType == RevBackupType.TransactionLog ? "LOG" : "DATABASE", string.Join(", ", options));
			using (var command = new SqlCommand(text, _Connection))
			{
				command.CommandTimeout = 0;
				command.Parameters.AddWithValue("@database", database);
				command.Parameters.AddWithValue("@file", fileName);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// CREATE DATABASE of the name, as a bracketed identifier.
		/// </summary>
		public void CreateDatabase(string database)
		{
			using (var command = new SqlCommand("CREATE DATABASE [" + database.Replace("]", "]]") + "]", _Connection))
				command.ExecuteNonQuery();
		}

		/// <summary>
		/// Gives a Windows account a login and makes it a sysadmin.
		/// </summary>
		public void CreateSA_WinUser(string userName)
		{
			ExecuteProcedure("sp_grantlogin", "@loginame", userName);
			GrantSA_Privs(userName);
		}

		public void GrantSA_Privs(string userName)
		{
			ExecuteProcedure("sp_addsrvrolemember", "@loginame", userName, "@rolename", "sysadmin");
		}

		// Restore (job 14): the files of a backup, RESTORE DATABASE with the restore options, and the
		// post-restore scripts.

		/// <summary>
		/// The instance's default folders of new data and log files.
		/// </summary>
		public Pair<string, string> GetDefaultDataAndLogFolders()
		{
			using (var command = new SqlCommand("SELECT SERVERPROPERTY('InstanceDefaultDataPath'), SERVERPROPERTY('InstanceDefaultLogPath')", _Connection))
			using (var reader = command.ExecuteReader())
			{
				reader.Read();
				return new Pair<string, string>(reader.IsDBNull(0) ? string.Empty : reader.GetString(0), reader.IsDBNull(1) ? string.Empty : reader.GetString(1));
			}
		}

		/// <summary>
		/// RESTORE FILELISTONLY: the database files the backup holds.
		/// </summary>
		public RepositoryBLL.RepoSections.BackupFileInfo[] GetBackupFileList(string fileName)
		{
			var files = new List<RepositoryBLL.RepoSections.BackupFileInfo>();
			using (var command = new SqlCommand("RESTORE FILELISTONLY FROM DISK = @file", _Connection))
			{
				command.Parameters.AddWithValue("@file", fileName);
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						files.Add(new RepositoryBLL.RepoSections.BackupFileInfo
						{
							LogicalName = Convert.ToString(reader["LogicalName"]),
							PhysicalName = Convert.ToString(reader["PhysicalName"]),
							IsLog = Convert.ToString(reader["Type"]) == "L",
							Size = Convert.ToInt64(reader["Size"])
						});
			}
			return files.ToArray();
		}

		/// <summary>
		/// RESTORE DATABASE from the SQL Server backup file, each file of the settings moved to its
		/// target path, with REPLACE, the recovery state (STANDBY with its undo file),
		/// KEEP_REPLICATION and RESTRICTED_USER as they say.
		/// </summary>
		public void Restore(string database, string fileName, RestoringSettings settings)
		{
			var command = new SqlCommand { Connection = _Connection, CommandTimeout = 0 };
			command.Parameters.AddWithValue("@database", database);
			command.Parameters.AddWithValue("@file", fileName);
			var options = new List<string>();
			var files = settings.DataFiles ?? new BackupFileInfoForRestore[0];
			for (int i = 0; i < files.Length; i++)
			{
				if (string.IsNullOrEmpty(files[i].TargetPath))
					continue;
				options.Add(string.Format("MOVE @logical{0} TO @physical{0}", i));
				command.Parameters.AddWithValue("@logical" + i, files[i].LogicalName);
				command.Parameters.AddWithValue("@physical" + i, files[i].TargetPath);
			}
			if (settings.Replace)
				options.Add("REPLACE");
			if (settings.RecoveryMode == RestoreRecoveryType.WithNoRecovery)
				options.Add("NORECOVERY");
			else if (settings.RecoveryMode == RestoreRecoveryType.WithStandby)
			{
				options.Add("STANDBY = @standby");
				command.Parameters.AddWithValue("@standby", settings.StandbyFile);
			}
			if (settings.KeepReplication)
				options.Add("KEEP_REPLICATION");
			if (settings.RestrictedUser)
				options.Add("RESTRICTED_USER");
			command.CommandText = "RESTORE DATABASE @database FROM DISK = @file" + (options.Count > 0 ? " WITH " + string.Join(", ", options) : string.Empty);
			using (command)
				command.ExecuteNonQuery();
		}

		public void Dispose()
		{
			if (_OwnsConnection)
				_Connection.Dispose();
		}

		private void ExecuteProcedure(string procedure, params string[] namesAndValues)
		{
			using (var command = new SqlCommand(procedure, _Connection))
			{
				command.CommandType = CommandType.StoredProcedure;
				for (int i = 0; i < namesAndValues.Length; i += 2)
					command.Parameters.AddWithValue(namesAndValues[i], namesAndValues[i + 1]);
				command.ExecuteNonQuery();
			}
		}
	}
}
