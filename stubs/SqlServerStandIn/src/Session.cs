// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): the settings of
// one connection.
namespace SqlServerStandIn
{
	internal class Session
	{
		public string Database = "master";
		public bool ParseOnly;
		public bool NoCount;

		/// <summary>What a pooled connection's reset flag restores.</summary>
		public void Reset(string database)
		{
			Database = database;
			ParseOnly = false;
			NoCount = false;
		}
	}
}
