// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): one database of
// the catalogue, a line of catalogue.txt in the data folder.
namespace SqlServerStandIn
{
	internal class DatabaseEntry
	{
		public string Name;
		public string State = "ONLINE";
		public string RecoveryModel = "FULL";
		public long SizeKB;
		public string DataFile;
		public string LogFile;
		/// <summary>A full backup (not copy-only) was taken: the base of differential and log backups.</summary>
		public bool HasFullBackup;

		public string ToLine()
		{
			return string.Join("\t", Name, State, RecoveryModel, SizeKB.ToString(), DataFile, LogFile, HasFullBackup ? "1" : "0");
		}

		public static DatabaseEntry FromLine(string line)
		{
			string[] parts = line.Split('\t');
			return new DatabaseEntry
			{
				Name = parts[0], State = parts[1], RecoveryModel = parts[2],
				SizeKB = long.Parse(parts[3]), DataFile = parts[4], LogFile = parts[5],
				HasFullBackup = parts.Length > 6 && parts[6] == "1"
			};
		}
	}
}
