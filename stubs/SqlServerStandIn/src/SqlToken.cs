// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): one T-SQL token
// with its line in the text the client sent.
using System;

namespace SqlServerStandIn
{
	internal class SqlToken
	{
		public SqlTokenKind Kind;
		/// <summary>The token as written.</summary>
		public string Text;
		/// <summary>A string's or quoted name's content, unquoted; otherwise the text.</summary>
		public string Value;
		public int Line;
		public int Start;
		public int End;

		public bool Is(string word)
		{
			return Kind == SqlTokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		}

		public bool IsSymbol(string symbol)
		{
			return Kind == SqlTokenKind.Symbol && Text == symbol;
		}

		public bool IsName
		{
			get { return Kind == SqlTokenKind.Word || Kind == SqlTokenKind.Identifier; }
		}
	}
}
