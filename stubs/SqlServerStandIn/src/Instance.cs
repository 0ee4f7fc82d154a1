// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): the one instance,
// its catalogue of databases (catalogue.txt, one tab-separated line a database: name, state,
// recovery model, size in KB, data file, log file, whether a full backup was taken; the files themselves beside it) and its stored
// procedures (procedures/<schema>.<name>.sql, the text of each CREATE PROCEDURE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	internal class Instance
	{
		public readonly object Sync = new object();
		public readonly string InstanceName;
		public readonly Version Version;
		public readonly string Login;
		public readonly string Password;
		public readonly string DataFolder;
		public readonly List<DatabaseEntry> Databases = new List<DatabaseEntry>();
		private readonly Dictionary<string, string> _Procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Instance(StandInOptions options)
		{
			InstanceName = options.InstanceName;
			Version = options.Version;
			Login = options.Login;
			Password = options.Password;
			DataFolder = options.DataFolder;
			Directory.CreateDirectory(ProcedureFolder);

			if (File.Exists(CatalogueFile))
			{
				foreach (string line in File.ReadAllLines(CatalogueFile))
					if (line.Length > 0 && !line.StartsWith("#"))
						Databases.Add(DatabaseEntry.FromLine(line));
			}
			else
			{
				foreach (string name in new[] { "master", "tempdb", "model", "msdb" })
					CreateDatabase(name, name == "model" ? "FULL" : "SIMPLE");
			}
			foreach (string file in Directory.GetFiles(ProcedureFolder, "*.sql"))
				_Procedures[Path.GetFileNameWithoutExtension(file)] = File.ReadAllText(file);
		}

		private string CatalogueFile { get { return Path.Combine(DataFolder, "catalogue.txt"); } }
		private string ProcedureFolder { get { return Path.Combine(DataFolder, "procedures"); } }

		/// <summary>@@servername: the machine's name, with the instance's for a named instance.</summary>
		public string ServerName
		{
			get
			{
				return InstanceName.Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase)
					? Environment.MachineName : Environment.MachineName + "\\" + InstanceName;
			}
		}

		/// <summary>@@microsoftversion: major version in the high byte, then minor, then build.</summary>
		public int MicrosoftVersion
		{
			get { return (Version.Major << 24) | (Version.Minor << 16) | Version.Build; }
		}

		public DatabaseEntry FindDatabase(string name)
		{
			return Databases.FirstOrDefault(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		}

		public DatabaseEntry CreateDatabase(string name, string recoveryModel)
		{
			byte[] data = Encoding.UTF8.GetBytes(string.Format("data of database {0}, created {1:u}\n", name, DateTime.UtcNow));
			byte[] log = Encoding.UTF8.GetBytes(string.Format("log of database {0}\n", name));
			return StoreDatabase(name, recoveryModel, "ONLINE", data, log);
		}

		/// <summary>Where a new database's data file goes: the data folder, under its name.</summary>
		public string DefaultDataFile(string name)
		{
			return Path.Combine(DataFolder, name + ".mdf");
		}

		public string DefaultLogFile(string name)
		{
			return Path.Combine(DataFolder, name + "_log.ldf");
		}

		/// <summary>Writes a database's files and puts it into the catalogue, replacing one of that name.</summary>
		public DatabaseEntry StoreDatabase(string name, string recoveryModel, string state, byte[] data, byte[] log, string dataFile = null, string logFile = null)
		{
			var entry = FindDatabase(name);
			bool added = entry == null;
			if (added)
			{
				entry = new DatabaseEntry
				{
					Name = name,
					DataFile = DefaultDataFile(name),
					LogFile = DefaultLogFile(name)
				};
			}
			if (!string.IsNullOrEmpty(dataFile)) entry.DataFile = dataFile;
			if (!string.IsNullOrEmpty(logFile)) entry.LogFile = logFile;
			File.WriteAllBytes(entry.DataFile, data);
			File.WriteAllBytes(entry.LogFile, log);
			// a database whose files could not be written is not created
			if (added) Databases.Add(entry);
			entry.RecoveryModel = recoveryModel;
			entry.State = state;
			entry.SizeKB = (data.Length + log.Length + 1023) / 1024;
			SaveCatalogue();
			return entry;
		}

		/// <summary>Takes the database out of the catalogue and deletes its files.</summary>
		public void DropDatabase(DatabaseEntry entry)
		{
			Databases.Remove(entry);
			File.Delete(entry.DataFile);
			File.Delete(entry.LogFile);
			SaveCatalogue();
		}

		public void SaveCatalogue()
		{
			File.WriteAllLines(CatalogueFile, new[] { "# name\tstate\trecovery model\tsize KB\tdata file\tlog file\tfull backup" }
				.Concat(Databases.Select(d => d.ToLine())));
		}

		public string GetProcedure(string name)
		{
			string text;
			return _Procedures.TryGetValue(name, out text) ? text : null;
		}

		public void SetProcedure(string name, string text)
		{
			_Procedures[name] = text;
			File.WriteAllText(Path.Combine(ProcedureFolder, name + ".sql"), text);
		}

		public bool DropProcedure(string name)
		{
			if (!_Procedures.Remove(name)) return false;
			File.Delete(Path.Combine(ProcedureFolder, name + ".sql"));
			return true;
		}
	}
}
