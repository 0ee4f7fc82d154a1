// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): splits a script
// into batches at GO lines and a batch into tokens, raising SQL Server's errors for an unclosed
// string, quoted name or comment.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	internal static class SqlLexer
	{
		/// <summary>
		/// The repeat count after GO is matched but never used, so each batch is split off once.
		/// sqlcmd and SSMS run a batch that many times.
		/// </summary>
		private static readonly Regex GoLine = new Regex(@"^[ \t]*go[ \t]*(\d+)?[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

		/// <summary>The batches of a script, each with the line of the script it starts on.</summary>
		public static List<KeyValuePair<int, string>> SplitBatches(string script)
		{
			var batches = new List<KeyValuePair<int, string>>();
			int start = 0, line = 1;
			foreach (Match go in GoLine.Matches(script))
			{
				batches.Add(new KeyValuePair<int, string>(line, script.Substring(start, go.Index - start)));
				line += CountLines(script, start, go.Index + go.Length - start);
				start = go.Index + go.Length;
			}
			batches.Add(new KeyValuePair<int, string>(line, script.Substring(start)));
			return batches;
		}

		public static List<SqlToken> Tokenize(string text, int firstLine)
		{
			var tokens = new List<SqlToken>();
			int i = 0, line = firstLine;
			while (i < text.Length)
			{
				char c = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				int start = i, startLine = line;
				if (char.IsWhiteSpace(c))
				{
					if (c == '\n') line++;
					i++;
					continue;
				}
				if (c == '-' && next == '-')
				{
					while (i < text.Length && text[i] != '\n') i++;
					continue;
				}
				if (c == '/' && next == '*')
				{
					int depth = 0;
					while (true)
					{
						if (i + 1 >= text.Length)
							throw new SqlError(113, 15, 1, startLine, "Missing end comment mark '*/'.");
						if (text[i] == '/' && text[i + 1] == '*') { depth++; i += 2; }
						else if (text[i] == '*' && text[i + 1] == '/') { i += 2; if (--depth == 0) break; }
						else { if (text[i] == '\n') line++; i++; }
					}
					continue;
				}

				SqlTokenKind kind;
				string value = null;
				if (c == '\'' || ((c == 'N' || c == 'n') && next == '\''))
				{
					kind = SqlTokenKind.String;
					value = ReadQuoted(text, c == '\'' ? i : i + 1, '\'', startLine, ref i, ref line);
				}
				else if (c == '[' || c == '"')
				{
					kind = SqlTokenKind.Identifier;
					value = ReadQuoted(text, i, c == '[' ? ']' : '"', startLine, ref i, ref line);
				}
				else if (c == '@')
				{
					kind = next == '@' ? SqlTokenKind.SystemVariable : SqlTokenKind.Variable;
					i += kind == SqlTokenKind.SystemVariable ? 2 : 1;
					while (i < text.Length && IsWordChar(text[i])) i++;
				}
				else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
				{
					kind = SqlTokenKind.Number;
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
				}
				else if (char.IsLetter(c) || c == '_' || c == '#')
				{
					kind = SqlTokenKind.Word;
					while (i < text.Length && IsWordChar(text[i])) i++;
				}
				else
				{
					kind = SqlTokenKind.Symbol;
					i += (next == '=' && "<>!".IndexOf(c) >= 0) || (c == '<' && next == '>') ? 2 : 1;
				}
				string raw = text.Substring(start, i - start);
				tokens.Add(new SqlToken { Kind = kind, Text = raw, Value = value ?? raw, Line = startLine, Start = start, End = i });
			}
			return tokens;
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@';
		}

		/// <summary>Reads from the opening quote at 'open' to its closing one; doubled closers stand for one.</summary>
		private static string ReadQuoted(string text, int open, char close, int startLine, ref int i, ref int line)
		{
			var value = new System.Text.StringBuilder();
			i = open + 1;
			while (true)
			{
				if (i >= text.Length)
					throw new SqlError(105, 15, 1, startLine,
						string.Format("Unclosed quotation mark after the character string '{0}'.", value));
				char c = text[i];
				if (c == close)
				{
					if (i + 1 < text.Length && text[i + 1] == close) { value.Append(c); i += 2; continue; }
					i++;
					return value.ToString();
				}
				if (c == '\n') line++;
				value.Append(c);
				i++;
			}
		}

		private static int CountLines(string text, int start, int length)
		{
			int count = 0;
			for (int i = start; i < start + length; i++)
				if (text[i] == '\n') count++;
			return count;
		}
	}
}
