// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): the file that
// BACKUP DATABASE writes and RESTORE DATABASE reads, a few text lines holding the database's name,
// recovery model, source server, date, and its data and log files' content in base64.
using System;
using System.Collections.Generic;
using System.IO;

namespace SqlServerStandIn
{
	internal class BackupFile
	{
		private const string Magic = "SqlServerStandIn backup 1";

		public string DatabaseName;
		public string RecoveryModel;
		public string ServerName;
		public DateTime Date;
		public byte[] Data;
		public byte[] Log;

		public void Save(string path)
		{
			File.WriteAllLines(path, new[]
			{
				Magic,
				"database\t" + DatabaseName,
				"recovery\t" + RecoveryModel,
				"server\t" + ServerName,
				"date\t" + Date.ToString("o"),
				"data\t" + Convert.ToBase64String(Data),
				"log\t" + Convert.ToBase64String(Log)
			});
		}

		/// <summary>Null when the file is not such a backup.</summary>
		public static BackupFile Load(string path)
		{
			string[] lines = File.ReadAllLines(path);
			if (lines.Length < 7 || lines[0] != Magic) return null;
			var values = new Dictionary<string, string>();
			foreach (string line in lines)
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
			return new BackupFile
			{
				DatabaseName = values["database"],
				RecoveryModel = values["recovery"],
				ServerName = values["server"],
				Date = DateTime.Parse(values["date"], null, System.Globalization.DateTimeStyles.RoundtripKind),
				Data = Convert.FromBase64String(values["data"]),
				Log = Convert.FromBase64String(values["log"])
			};
		}
	}
}
