// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): what one
// statement gives back: an optional row set, a row count, informational messages or an error.
using System.Collections.Generic;

namespace SqlServerStandIn
{
	internal class StatementResult
	{
		public string[] Columns;
		public List<object[]> Rows = new List<object[]>();
		public long? RowCount;
		public ushort Command;
		public readonly List<KeyValuePair<int, string>> Messages = new List<KeyValuePair<int, string>>();
		public SqlError Error;

		public static StatementResult Table(string[] columns, List<object[]> rows)
		{
			return new StatementResult { Columns = columns, Rows = rows, RowCount = rows.Count, Command = 0xC1 };
		}
	}
}
