// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): the syntax check
// that SQL Server makes of a whole batch before running it (and alone under SET PARSEONLY ON), as far
// as the stand-in goes: brackets must balance, and each statement must start with a T-SQL keyword,
// except that a batch may start with a bare procedure call.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
	internal static class ScriptChecker
	{
		private static readonly HashSet<string> StatementKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"ALTER", "BACKUP", "BEGIN", "BREAK", "BULK", "CHECKPOINT", "CLOSE", "COMMIT", "CONTINUE", "CREATE",
			"DBCC", "DEALLOCATE", "DECLARE", "DELETE", "DENY", "DISABLE", "DROP", "ELSE", "ENABLE", "END",
			"EXEC", "EXECUTE", "FETCH", "GET", "GOTO", "GRANT", "IF", "INSERT", "KILL", "MERGE", "MOVE",
			"OPEN", "PRINT", "RAISERROR", "READTEXT", "RECEIVE", "RECONFIGURE", "RESTORE", "RETURN", "REVERT",
			"REVOKE", "ROLLBACK", "SAVE", "SELECT", "SEND", "SET", "SETUSER", "SHUTDOWN", "THROW", "TRUNCATE",
			"UPDATE", "UPDATETEXT", "USE", "WAITFOR", "WHILE", "WITH", "WRITETEXT"
		};

		public static bool IsStatementKeyword(SqlToken token)
		{
			return token.Kind == SqlTokenKind.Word && StatementKeywords.Contains(token.Text);
		}

		public static void Check(List<SqlToken> tokens)
		{
			var open = new Stack<SqlToken>();
			bool statementStart = true;
			for (int i = 0; i < tokens.Count; i++)
			{
				SqlToken token = tokens[i];
				if (token.IsSymbol(";"))
				{
					statementStart = open.Count == 0 || statementStart;
					continue;
				}
				if (statementStart)
				{
					CheckStatementStart(tokens, i);
					statementStart = false;
				}
				if (token.IsSymbol("(")) open.Push(token);
				else if (token.IsSymbol(")"))
				{
					if (open.Count == 0) throw SqlError.Syntax(token);
					open.Pop();
				}
			}
			if (open.Count > 0) throw SqlError.Syntax(tokens[tokens.Count - 1]);
		}

		private static void CheckStatementStart(List<SqlToken> tokens, int i)
		{
			SqlToken token = tokens[i];
			if (IsStatementKeyword(token) || token.IsSymbol("(")) return;
			// a label such as "retry:"
			if (token.Kind == SqlTokenKind.Word && i + 1 < tokens.Count && tokens[i + 1].IsSymbol(":")) return;
			if (i == 0 && token.IsName && IsProcedureCall(tokens, 0)) return;
			throw SqlError.Syntax(token);
		}

		/// <summary>
		/// Whether the statement at 'start' is a procedure name followed by arguments only: what SQL
		/// Server runs as EXEC when it opens a batch.
		/// </summary>
		public static bool IsProcedureCall(List<SqlToken> tokens, int start)
		{
			int i = start;
			while (i + 1 < tokens.Count && tokens[i + 1].IsSymbol(".")) i += 2;
			if (i >= tokens.Count || !tokens[i].IsName) return false;
			i++;
			bool expectArgument = true;
			for (; i < tokens.Count && !tokens[i].IsSymbol(";"); i++)
			{
				SqlToken token = tokens[i];
				if (expectArgument)
				{
					if (token.Kind == SqlTokenKind.Variable && i + 1 < tokens.Count && tokens[i + 1].IsSymbol("=")) i += 2;
					if (i < tokens.Count && tokens[i].IsSymbol("-")) i++;
					if (i >= tokens.Count || tokens[i].Kind == SqlTokenKind.Symbol) return false;
					expectArgument = false;
				}
				else if (token.IsSymbol(",")) expectArgument = true;
				else if (!(token.Is("OUTPUT") || token.Is("OUT"))) return false;
			}
			return !expectArgument || i == FirstArgument(tokens, start);
		}

		private static int FirstArgument(List<SqlToken> tokens, int start)
		{
			int i = start;
			while (i + 1 < tokens.Count && tokens[i + 1].IsSymbol(".")) i += 2;
			return i + 1;
		}
	}
}
