// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): runs what a client
// sends, batch by batch (split at GO lines), each checked whole first, as SQL Server does; under SET
// PARSEONLY ON the check is all that happens. The statements it runs are the ones callers send: SET,
// SELECT, EXEC of a stored procedure, CREATE/ALTER/DROP PROCEDURE, CREATE DATABASE, BACKUP DATABASE/LOG
// and RESTORE DATABASE; any other is refused with an error saying so.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
	internal class BatchExecutor
	{
		private static readonly HashSet<string> SplitKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"ALTER", "BACKUP", "BEGIN", "CREATE", "DBCC", "DECLARE", "DELETE", "DROP", "END", "EXEC", "EXECUTE",
			"IF", "INSERT", "PRINT", "RESTORE", "RETURN", "SELECT", "SET", "TRUNCATE", "UPDATE", "USE", "WHILE"
		};

		private readonly Instance _Instance;
		private readonly Session _Session;
		private readonly int _Spid;

		public BatchExecutor(Instance instance, Session session, int spid)
		{
			_Instance = instance;
			_Session = session;
			_Spid = spid;
		}

		/// <summary>The results of each statement run; the first error ends the list.</summary>
		public List<StatementResult> ExecuteScript(string script, Dictionary<string, object> parameters)
		{
			var results = new List<StatementResult>();
			try
			{
				foreach (KeyValuePair<int, string> batch in SqlLexer.SplitBatches(script))
				{
					List<SqlToken> tokens = SqlLexer.Tokenize(batch.Value, batch.Key);
					ScriptChecker.Check(tokens);
					bool batchStart = true;
					foreach (List<SqlToken> statement in SplitStatements(tokens))
					{
						bool parseOnlyOff = statement.Count == 3 && statement[0].Is("SET") && statement[1].Is("PARSEONLY");
						if (!_Session.ParseOnly || parseOnlyOff)
						{
							lock (_Instance.Sync)
								results.AddRange(Execute(statement, batch.Value, parameters, batchStart));
						}
						batchStart = false;
					}
				}
			}
			catch (SqlError error)
			{
				results.Add(new StatementResult { Error = error });
			}
			return results;
		}

		/// <summary>Runs a stored procedure, as an RPC request or EXEC names it.</summary>
		public List<StatementResult> RunProcedure(string name, List<KeyValuePair<string, object>> args, int line)
		{
			int i = 0;
			List<string> parts = ReadName(SqlLexer.Tokenize(name, line), ref i);
			string key = ProcedureKey(parts);
			string text = _Instance.GetProcedure(key);
			if (text == null)
				throw new SqlError(2812, 16, 62, line, string.Format("Could not find stored procedure '{0}'.", name));

			List<SqlToken> tokens = SqlLexer.Tokenize(text, 1);
			i = ProcedureNameIndex(tokens);
			ReadName(tokens, ref i);
			var declared = new List<KeyValuePair<string, object>>();
			var hasDefault = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var evaluator = new SelectEvaluator(_Instance, _Session, _Spid, null);
			for (int depth = 0; i < tokens.Count && !(depth == 0 && tokens[i].Is("AS")); i++)
			{
				SqlToken t = tokens[i];
				if (t.IsSymbol("(")) depth++;
				else if (t.IsSymbol(")")) depth--;
				else if (t.Is("WITH")) while (i + 1 < tokens.Count && !(tokens[i + 1].Is("AS") && !tokens[i].Is("EXECUTE") && !tokens[i].Is("EXEC"))) i++;
				else if (t.Kind == SqlTokenKind.Variable) declared.Add(new KeyValuePair<string, object>(t.Text, null));
				else if (t.IsSymbol("=") && depth <= 1 && declared.Count > 0)
				{
					bool negative = tokens[i + 1].IsSymbol("-");
					object value = evaluator.Value(tokens[negative ? i + 2 : i + 1]);
					if (negative) value = value is int ? -(int)value : (object)(-(long)value);
					declared[declared.Count - 1] = new KeyValuePair<string, object>(declared[declared.Count - 1].Key, value);
					hasDefault.Add(declared[declared.Count - 1].Key);
				}
			}
			if (i >= tokens.Count) throw SqlError.Syntax(tokens[tokens.Count - 1]);

			var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int a = 0; a < args.Count; a++)
			{
				string argName = args[a].Key ?? (a < declared.Count ? declared[a].Key : null);
				if (argName == null || !declared.Any(d => string.Equals(d.Key, argName, StringComparison.OrdinalIgnoreCase)))
					throw new SqlError(args[a].Key == null ? 8144 : 8145, 16, 2, line, args[a].Key == null
						? string.Format("Procedure or function {0} has too many arguments specified.", parts.Last())
						: string.Format("{0} is not a parameter for procedure {1}.", argName, parts.Last()));
				values[argName] = args[a].Value;
			}
			foreach (KeyValuePair<string, object> d in declared)
			{
				if (values.ContainsKey(d.Key)) continue;
				if (!hasDefault.Contains(d.Key))
					throw new SqlError(201, 16, 4, line, string.Format(
						"Procedure or function '{0}' expects parameter '{1}', which was not supplied.", parts.Last(), d.Key));
				values[d.Key] = d.Value;
			}

			List<SqlToken> body = tokens.Skip(i + 1).ToList();
			if (body.Count > 1 && body[0].Is("BEGIN") && body[body.Count - 1].Is("END")
				&& !(body[1].Is("TRAN") || body[1].Is("TRANSACTION") || body[1].Is("TRY") || body[1].Is("DISTRIBUTED")))
				body = body.Skip(1).Take(body.Count - 2).ToList();
			var results = new List<StatementResult>();
			foreach (List<SqlToken> statement in SplitStatements(body))
			{
				if (statement[0].Is("RETURN")) break;
				results.AddRange(Execute(statement, text, values, false));
			}
			return results;
		}

		private List<StatementResult> Execute(List<SqlToken> s, string text, Dictionary<string, object> parameters, bool batchStart)
		{
			SqlToken first = s[0];
			string keyword = first.Kind == SqlTokenKind.Word ? first.Text.ToUpperInvariant() : "";
			switch (keyword)
			{
				case "SET":
					if (s.Count >= 3 && s[1].Is("PARSEONLY")) _Session.ParseOnly = s[2].Is("ON");
					else if (s.Count >= 3 && s[1].Is("NOCOUNT")) _Session.NoCount = s[2].Is("ON");
					else if (s.Count < 3 || s[1].Kind != SqlTokenKind.Word) throw NotRun(s);
					return One(new StatementResult());
				case "SELECT":
					return One(new SelectEvaluator(_Instance, _Session, _Spid, parameters).Evaluate(s));
				case "EXEC":
				case "EXECUTE":
					return CallProcedure(s, 1, parameters);
				case "CREATE":
				case "ALTER":
					if (ProcedureNameIndex(s) > 0) return One(CreateProcedure(s, text));
					if (s.Count == 3 && s[0].Is("CREATE") && s[1].Is("DATABASE")) return One(CreateDatabase(s[2]));
					throw NotRun(s);
				case "DROP":
					if (s.Count > 2 && (s[1].Is("PROC") || s[1].Is("PROCEDURE"))) return One(DropProcedure(s));
					throw NotRun(s);
				case "BACKUP":
					return One(Backup(s, parameters));
				case "RESTORE":
					return One(Restore(s, parameters));
			}
			if (batchStart && ScriptChecker.IsProcedureCall(s, 0)) return CallProcedure(s, 0, parameters);
			throw NotRun(s);
		}

		private List<StatementResult> CallProcedure(List<SqlToken> s, int i, Dictionary<string, object> parameters)
		{
			if (i + 2 < s.Count && s[i].Kind == SqlTokenKind.Variable && s[i + 1].IsSymbol("=")) i += 2;
			int nameStart = i;
			ReadName(s, ref i);
			string name = string.Concat(s.Skip(nameStart).Take(i - nameStart).Select(t => t.Text));
			var evaluator = new SelectEvaluator(_Instance, _Session, _Spid, parameters);
			var args = new List<KeyValuePair<string, object>>();
			while (i < s.Count)
			{
				string argName = null;
				if (s[i].Kind == SqlTokenKind.Variable && i + 1 < s.Count && s[i + 1].IsSymbol("="))
				{
					argName = s[i].Text;
					i += 2;
				}
				bool negative = s[i].IsSymbol("-");
				if (negative) i++;
				object value = s[i].Is("DEFAULT") ? null : evaluator.Value(s[i]);
				if (negative) value = value is int ? -(int)value : (object)(-(long)value);
				if (!s[i].Is("DEFAULT")) args.Add(new KeyValuePair<string, object>(argName, value));
				i++;
				while (i < s.Count && (s[i].Is("OUTPUT") || s[i].Is("OUT") || s[i].IsSymbol(","))) i++;
			}
			return RunProcedure(name, args, s[0].Line);
		}

		private StatementResult CreateProcedure(List<SqlToken> s, string text)
		{
			int i = ProcedureNameIndex(s);
			List<string> parts = ReadName(s, ref i);
			string key = ProcedureKey(parts);
			if (!s.Skip(i).Any(t => t.Is("AS"))) throw SqlError.Syntax(s[s.Count - 1]);
			bool exists = _Instance.GetProcedure(key) != null;
			bool orAlter = s[1].Is("OR");
			if (s[0].Is("CREATE") && !orAlter && exists)
				throw new SqlError(2714, 16, 3, s[0].Line, string.Format("There is already an object named '{0}' in the database.", parts.Last()));
			if (s[0].Is("ALTER") && !exists)
				throw new SqlError(208, 16, 6, s[0].Line, string.Format("Invalid object name '{0}'.", string.Join(".", parts)));
			_Instance.SetProcedure(key, text.Substring(s[0].Start, s[s.Count - 1].End - s[0].Start));
			return new StatementResult();
		}

		private StatementResult DropProcedure(List<SqlToken> s)
		{
			int i = 2;
			bool ifExists = s[i].Is("IF") && s.Count > i + 1 && s[i + 1].Is("EXISTS");
			if (ifExists) i += 2;
			while (i < s.Count)
			{
				List<string> parts = ReadName(s, ref i);
				if (!_Instance.DropProcedure(ProcedureKey(parts)) && !ifExists)
					throw new SqlError(3701, 11, 5, s[0].Line, string.Format(
						"Cannot drop the procedure '{0}', because it does not exist or you do not have permission.", string.Join(".", parts)));
				if (i < s.Count && s[i].IsSymbol(",")) i++;
			}
			return new StatementResult();
		}

		private StatementResult CreateDatabase(SqlToken name)
		{
			if (!name.IsName) throw SqlError.Syntax(name);
			if (_Instance.FindDatabase(name.Value) != null)
				throw new SqlError(1801, 16, 3, name.Line, string.Format("Database '{0}' already exists. Choose a different database name.", name.Value));
			_Instance.CreateDatabase(name.Value, "FULL");
			return new StatementResult();
		}

		/// <summary>BACKUP DATABASE|LOG name TO DISK = path [WITH ...]: writes a backup file of the database's files (LOG refused in the SIMPLE recovery model).</summary>
		private StatementResult Backup(List<SqlToken> s, Dictionary<string, object> parameters)
		{
			string name, path;
			ReadDatabaseAndDisk(s, "TO", parameters, out name, out path);
			DatabaseEntry database = _Instance.FindDatabase(name);
			if (database == null)
				throw new SqlError(911, 16, 1, s[0].Line, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", name));
			if (database.State != "ONLINE")
				throw new SqlError(927, 14, 2, s[0].Line, string.Format("Database '{0}' cannot be opened. It is in the middle of a restore.", name));
			if (s[1].Is("LOG") && database.RecoveryModel == "SIMPLE")
				throw new SqlError(4208, 16, 1, s[0].Line, "The statement BACKUP LOG is not allowed while the recovery model is SIMPLE. Use BACKUP DATABASE or change the recovery model using ALTER DATABASE.");
			var backup = new BackupFile
			{
				DatabaseName = database.Name,
				RecoveryModel = database.RecoveryModel,
				ServerName = _Instance.ServerName,
				Date = DateTime.UtcNow,
				Data = File.ReadAllBytes(database.DataFile),
				Log = File.ReadAllBytes(database.LogFile)
			};
			try
			{
				backup.Save(path);
			}
			catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException)
			{
				throw CannotOpenDevice(s, path, exc);
			}
			return Processed("BACKUP", database);
		}

		/// <summary>RESTORE DATABASE name FROM DISK = path [WITH MOVE 'logical' TO 'file', REPLACE, NORECOVERY,
		/// STANDBY = 'file', ...]: creates or replaces the database from a backup file. RESTORE FILELISTONLY
		/// FROM DISK = path lists the backup's files.</summary>
		private StatementResult Restore(List<SqlToken> s, Dictionary<string, object> parameters)
		{
			if (s.Count >= 6 && s[1].Is("FILELISTONLY") && s[2].Is("FROM") && s[3].Is("DISK") && s[4].IsSymbol("="))
			{
				string listPath = Convert.ToString(new SelectEvaluator(_Instance, _Session, _Spid, parameters).Value(s[5]));
				BackupFile listed = LoadBackup(s, listPath);
				return StatementResult.Table(new[] { "LogicalName", "PhysicalName", "Type", "FileGroupName", "Size", "FileId" }, new List<object[]>
				{
					new object[] { listed.DatabaseName, _Instance.DefaultDataFile(listed.DatabaseName), "D", "PRIMARY", (long)listed.Data.Length, 1L },
					new object[] { listed.DatabaseName + "_log", _Instance.DefaultLogFile(listed.DatabaseName), "L", null, (long)listed.Log.Length, 2L }
				});
			}
			string name, path;
			ReadDatabaseAndDisk(s, "FROM", parameters, out name, out path);
			BackupFile backup = LoadBackup(s, path);
			var options = ReadRestoreOptions(s, parameters);
			DatabaseEntry existing = _Instance.FindDatabase(name);
			if (existing != null && !options.ContainsKey("REPLACE") && existing.State != "RESTORING")
			{
				if (!string.Equals(existing.Name, backup.DatabaseName, StringComparison.OrdinalIgnoreCase))
					throw new SqlError(3154, 16, 4, s[0].Line, string.Format(
						"The backup set holds a backup of a database other than the existing '{0}' database.", existing.Name));
				if (existing.RecoveryModel != "SIMPLE")
					throw new SqlError(3159, 16, 1, s[0].Line, string.Format("The tail of the log for the database \"{0}\" has not been backed up. " +
						"Use BACKUP LOG WITH NORECOVERY to backup the log if it contains work you do not want to lose. Use the WITH REPLACE or " +
						"WITH STOPAT clause of the RESTORE statement to just overwrite the contents of the log.", existing.Name));
			}
			string state = options.ContainsKey("NORECOVERY") ? "RESTORING" : options.ContainsKey("STANDBY") ? "STANDBY" : "ONLINE";
			object dataFile, logFile;
			options.TryGetValue("MOVE " + backup.DatabaseName, out dataFile);
			options.TryGetValue("MOVE " + backup.DatabaseName + "_log", out logFile);
			foreach (string file in new[] { (string)dataFile ?? (existing == null ? _Instance.DefaultDataFile(name) : null), (string)logFile ?? (existing == null ? _Instance.DefaultLogFile(name) : null) })
			{
				DatabaseEntry user = _Instance.Databases.FirstOrDefault(d => d != existing && file != null &&
					(string.Equals(d.DataFile, file, StringComparison.OrdinalIgnoreCase) || string.Equals(d.LogFile, file, StringComparison.OrdinalIgnoreCase)));
				if (user != null)
					throw new SqlError(1834, 16, 1, s[0].Line, string.Format("The file '{0}' cannot be overwritten.  It is being used by database '{1}'.", file, user.Name));
			}
			DatabaseEntry database = _Instance.StoreDatabase(name, backup.RecoveryModel, state, backup.Data, backup.Log, (string)dataFile, (string)logFile);
			if (options.ContainsKey("STANDBY"))
				File.WriteAllText(Convert.ToString(options["STANDBY"]), "undo file of " + name);
			return Processed("RESTORE", database);
		}

		private BackupFile LoadBackup(List<SqlToken> s, string path)
		{
			BackupFile backup;
			try
			{
				backup = BackupFile.Load(path);
			}
			catch (FormatException)
			{
				backup = null;
			}
			catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException)
			{
				throw CannotOpenDevice(s, path, exc);
			}
			if (backup == null)
				throw new SqlError(3241, 16, 0, s[0].Line, string.Format(
					"The media family on device '{0}' is incorrectly formed. SQL Server cannot process this media family.", path));
			return backup;
		}

		/// <summary>The WITH options after FROM DISK = path: a flag's word, "STANDBY" with its file, "MOVE logical" with its file.</summary>
		private Dictionary<string, object> ReadRestoreOptions(List<SqlToken> s, Dictionary<string, object> parameters)
		{
			var options = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (s.Count <= 7) return options;
			if (!s[7].Is("WITH")) throw NotRun(s);
			var evaluator = new SelectEvaluator(_Instance, _Session, _Spid, parameters);
			for (int i = 8; i < s.Count; i++)
			{
				if (s[i].IsSymbol(",")) continue;
				if (s[i].Is("MOVE") && i + 3 < s.Count && s[i + 2].Is("TO"))
				{
					options["MOVE " + Convert.ToString(evaluator.Value(s[i + 1]))] = Convert.ToString(evaluator.Value(s[i + 3]));
					i += 3;
				}
				else if (i + 2 < s.Count && s[i + 1].IsSymbol("="))
				{
					options[s[i].Text] = evaluator.Value(s[i + 2]);
					i += 2;
				}
				else
					options[s[i].Text] = true;
			}
			return options;
		}

		/// <summary>The database and the disk path of BACKUP DATABASE x TO DISK = ... or RESTORE DATABASE x FROM DISK = ...</summary>
		private void ReadDatabaseAndDisk(List<SqlToken> s, string direction, Dictionary<string, object> parameters, out string name, out string path)
		{
			if (s.Count < 7 || !(s[1].Is("DATABASE") || direction == "TO" && s[1].Is("LOG")) || !s[3].Is(direction) || !s[4].Is("DISK") || !s[5].IsSymbol("="))
				throw NotRun(s);
			var evaluator = new SelectEvaluator(_Instance, _Session, _Spid, parameters);
			name = Convert.ToString(evaluator.Value(s[2]));
			path = Convert.ToString(evaluator.Value(s[6]));
		}

		private static SqlError CannotOpenDevice(List<SqlToken> s, string path, Exception exc)
		{
			return new SqlError(3201, 16, 1, s[0].Line, string.Format(
				"Cannot open backup device '{0}'. Operating system error ({1}).", path, exc.Message));
		}

		private static StatementResult Processed(string what, DatabaseEntry database)
		{
			int pages = SelectEvaluator.Pages(database.DataFile) + SelectEvaluator.Pages(database.LogFile);
			var result = new StatementResult();
			result.Messages.Add(new KeyValuePair<int, string>(3014, string.Format(
				"{0} DATABASE successfully processed {1} pages in 0.001 seconds ({2:0.000} MB/sec).", what, pages, pages * 8 / 1024.0 / 0.001)));
			return result;
		}

		private static SqlError NotRun(List<SqlToken> s)
		{
			string words = string.Join(" ", s.Take(4).Select(t => t.Text));
			return new SqlError(50000, 16, 1, s[0].Line, "SqlServerStandIn does not run this statement: " + words);
		}

		private static List<StatementResult> One(StatementResult result)
		{
			return new List<StatementResult> { result };
		}

		/// <summary>The index of the procedure's name in CREATE [OR ALTER] PROC[EDURE] or ALTER PROC[EDURE]; -1 if it is none.</summary>
		private static int ProcedureNameIndex(List<SqlToken> s)
		{
			int i = s.Count > 3 && s[0].Is("CREATE") && s[1].Is("OR") && s[2].Is("ALTER") ? 3 : 1;
			if (!(s[0].Is("CREATE") || s[0].Is("ALTER")) || s.Count <= i + 1) return -1;
			return s[i].Is("PROC") || s[i].Is("PROCEDURE") ? i + 1 : -1;
		}

		/// <summary>A procedure's key in the instance: schema.name, dbo when no schema is given.</summary>
		private static string ProcedureKey(List<string> parts)
		{
			return (parts.Count >= 2 ? parts[parts.Count - 2] : "dbo") + "." + parts[parts.Count - 1];
		}

		/// <summary>Reads a dotted name such as [dbo].[x] from 'i' on, leaving 'i' after it.</summary>
		public static List<string> ReadName(List<SqlToken> s, ref int i)
		{
			var parts = new List<string>();
			while (true)
			{
				if (i >= s.Count || !s[i].IsName) throw SqlError.Syntax(s[Math.Min(i, s.Count - 1)]);
				parts.Add(s[i++].Value);
				if (i >= s.Count || !s[i].IsSymbol(".")) return parts;
				i++;
			}
		}

		/// <summary>
		/// Splits a batch into statements at semicolons and at lines that start a statement; a
		/// procedure definition takes the whole batch.
		/// </summary>
		private static List<List<SqlToken>> SplitStatements(List<SqlToken> tokens)
		{
			var statements = new List<List<SqlToken>>();
			if (tokens.Count == 0) return statements;
			if (ProcedureNameIndex(tokens) > 0) return new List<List<SqlToken>> { tokens };
			var current = new List<SqlToken>();
			int depth = 0;
			for (int i = 0; i < tokens.Count; i++)
			{
				SqlToken t = tokens[i];
				if (t.IsSymbol("(")) depth++;
				else if (t.IsSymbol(")")) depth--;
				bool split = depth == 0 && current.Count > 0 && (t.IsSymbol(";")
					|| (t.Line > tokens[i - 1].Line && t.Kind == SqlTokenKind.Word && SplitKeywords.Contains(t.Text) && !Continues(current, t, tokens[i - 1])));
				if (split)
				{
					statements.Add(current);
					current = new List<SqlToken>();
				}
				if (!t.IsSymbol(";")) current.Add(t);
			}
			if (current.Count > 0) statements.Add(current);
			return statements;
		}

		private static bool Continues(List<SqlToken> current, SqlToken t, SqlToken previous)
		{
			SqlToken first = current[0];
			if (first.Is("IF") || first.Is("WHILE")) return true;
			if (t.Is("SET")) return first.Is("UPDATE");
			if (t.Is("SELECT"))
				return first.Is("INSERT") || first.Is("WITH") || previous.Is("UNION") || previous.Is("ALL")
					|| previous.Is("EXCEPT") || previous.Is("INTERSECT") || previous.Is("AS");
			return false;
		}
	}
}
