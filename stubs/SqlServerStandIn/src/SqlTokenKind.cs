// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): kinds of T-SQL tokens.
namespace SqlServerStandIn
{
	internal enum SqlTokenKind
	{
		Word,
		Identifier,
		String,
		Number,
		Variable,
		SystemVariable,
		Symbol
	}
}
