// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): an error raised
// with SQL Server's number, severity and line, sent to the client as an ERROR token.
using System;

namespace SqlServerStandIn
{
	internal class SqlError : Exception
	{
		public readonly int Number;
		public readonly byte Class;
		public readonly byte State;
		public readonly int Line;

		public SqlError(int number, byte severity, byte state, int line, string message)
			: base(message)
		{
			Number = number;
			Class = severity;
			State = state;
			Line = line;
		}

		public static SqlError Syntax(SqlToken near)
		{
			return new SqlError(102, 15, 1, near.Line, string.Format("Incorrect syntax near '{0}'.", near.Text));
		}
	}
}
