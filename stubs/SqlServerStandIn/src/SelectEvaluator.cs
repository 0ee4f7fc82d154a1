// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): runs the SELECT
// statements that callers send: a list of values (literals, @@ variables, parameters,
// SERVERPROPERTY, DB_NAME), optionally FROM sys.databases or sys.master_files, built from the
// catalogue, with WHERE column = value [AND ...].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
	internal class SelectEvaluator
	{
		private static readonly string[] StateNames = { "ONLINE", "RESTORING", "RECOVERING", "RECOVERY_PENDING", "SUSPECT", "EMERGENCY", "OFFLINE" };
		private static readonly string[] RecoveryNames = { null, "FULL", "BULK_LOGGED", "SIMPLE" };

		private readonly Instance _Instance;
		private readonly Session _Session;
		private readonly int _Spid;
		private readonly Dictionary<string, object> _Parameters;

		public SelectEvaluator(Instance instance, Session session, int spid, Dictionary<string, object> parameters)
		{
			_Instance = instance;
			_Session = session;
			_Spid = spid;
			_Parameters = parameters;
		}

		public StatementResult Evaluate(List<SqlToken> s)
		{
			int i = 1;
			int top = int.MaxValue;
			if (i < s.Count && s[i].Is("TOP"))
			{
				bool paren = s[i + 1].IsSymbol("(");
				top = Convert.ToInt32(Value(s[paren ? i + 2 : i + 1]));
				i += paren ? 4 : 2;
			}

			var items = new List<List<SqlToken>> { new List<SqlToken>() };
			for (int depth = 0; i < s.Count; i++)
			{
				SqlToken t = s[i];
				if (depth == 0 && (t.Is("FROM") || t.Is("WHERE") || t.Is("ORDER"))) break;
				if (t.IsSymbol("(")) depth++;
				else if (t.IsSymbol(")")) depth--;
				if (depth == 0 && t.IsSymbol(",")) items.Add(new List<SqlToken>());
				else items[items.Count - 1].Add(t);
			}

			string[] tableColumns = null;
			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>> { null };
			if (i < s.Count && s[i].Is("FROM"))
			{
				i++;
				SqlToken nameToken = s[i];
				List<string> name = BatchExecutor.ReadName(s, ref i);
				// Only the last part of the name picks the table, so any schema or database
				// qualifier is ignored. A name that SQL Server would reject, such as
				// dbo.databases, still gives sys.databases here.
				rows = Table(name[name.Count - 1], nameToken, out tableColumns);
				if (i < s.Count && s[i].Is("AS")) i += 2;
				else if (i < s.Count && s[i].IsName && !s[i].Is("WHERE") && !s[i].Is("ORDER")) i++;
			}
			if (i < s.Count && s[i].Is("WHERE"))
			{
				do
				{
					i++;
					List<string> column = BatchExecutor.ReadName(s, ref i);
					if (i + 1 >= s.Count || !s[i].IsSymbol("=")) throw SqlError.Syntax(s[Math.Min(i, s.Count - 1)]);
					string key = column[column.Count - 1];
					object wanted = Value(s[i + 1]);
					rows = rows.Where(r => SameValue(Column(r, key, s[i - 1]), wanted)).ToList();
					i += 2;
				}
				while (i < s.Count && s[i].Is("AND"));
			}
			// ORDER BY is accepted, but nothing after it is read or applied. Rows always come out
			// in catalogue order, whereas SQL Server sorts them.
			if (i < s.Count && !s[i].Is("ORDER")) throw SqlError.Syntax(s[i]);

			var columns = new List<string>();
			var getters = new List<Func<Dictionary<string, object>, object>>();
			foreach (List<SqlToken> item in items)
				AddItem(item, tableColumns, columns, getters, s[0]);
			var values = rows.Take(top).Select(r => getters.Select(g => g(r)).ToArray()).ToList();
			return StatementResult.Table(columns.ToArray(), values);
		}

		private void AddItem(List<SqlToken> item, string[] tableColumns, List<string> columns,
			List<Func<Dictionary<string, object>, object>> getters, SqlToken select)
		{
			if (item.Count == 0) throw SqlError.Syntax(select);
			if (item.Count == 1 && item[0].IsSymbol("*"))
			{
				if (tableColumns == null) throw new SqlError(263, 16, 1, item[0].Line, "Must specify table to select from.");
				foreach (string c in tableColumns)
				{
					string column = c;
					columns.Add(column);
					getters.Add(r => r[column]);
				}
				return;
			}

			List<SqlToken> expression;
			string alias = null;
			if (item.Count >= 3 && item[0].IsName && item[1].IsSymbol("="))
			{
				alias = item[0].Value;
				expression = item.Skip(2).ToList();
			}
			else
			{
				int length = ExpressionLength(item);
				expression = item.Take(length).ToList();
				var rest = item.Skip(length).ToList();
				if (rest.Count > 0 && rest[0].Is("AS")) rest.RemoveAt(0);
				if (rest.Count == 1 && (rest[0].IsName || rest[0].Kind == SqlTokenKind.String)) alias = rest[0].Value;
				else if (rest.Count > 0) throw SqlError.Syntax(rest[0]);
			}
			if (expression.Count == 0) throw SqlError.Syntax(item[0]);
			SqlToken last = expression[expression.Count - 1];
			columns.Add(alias ?? (expression.Count == 1 || expression[expression.Count - 2].IsSymbol(".") ? (last.IsName ? last.Value : "") : ""));
			getters.Add(r => Evaluate(expression, r));
		}

		private static int ExpressionLength(List<SqlToken> item)
		{
			if (item[0].IsSymbol("-")) return 2;
			if (item.Count > 1 && item[0].Kind == SqlTokenKind.Word && item[1].IsSymbol("("))
			{
				int depth = 0;
				for (int i = 1; i < item.Count; i++)
				{
					if (item[i].IsSymbol("(")) depth++;
					else if (item[i].IsSymbol(")") && --depth == 0) return i + 1;
				}
				throw SqlError.Syntax(item[item.Count - 1]);
			}
			int n = 1;
			while (n + 1 < item.Count && item[n].IsSymbol(".")) n += 2;
			return n;
		}

		private object Evaluate(List<SqlToken> e, Dictionary<string, object> row)
		{
			SqlToken first = e[0];
			// Apart from a minus sign before a single number, no arithmetic or other operators are
			// evaluated. SQL Server evaluates full expressions.
			if (first.IsSymbol("-") && e.Count == 2)
			{
				object number = Value(e[1]);
				if (number is int) return -(int)number;
				if (number is long) return -(long)number;
			}
			if (e.Count > 1 && first.Kind == SqlTokenKind.Word && e[1].IsSymbol("("))
			{
				var args = e.Skip(2).Take(e.Count - 3).Where(t => !t.IsSymbol(",")).Select(Value).ToList();
				return Function(first, args);
			}
			if (e.Count > 1 && e[e.Count - 1].IsName) return Column(row, e[e.Count - 1].Value, e[e.Count - 1]);
			if (e.Count == 1 && first.IsName && !first.Is("NULL")) return Column(row, first.Value, first);
			if (e.Count == 1) return Value(first);
			throw SqlError.Syntax(e[1]);
		}

		/// <summary>The value of one literal, variable or @@ variable.</summary>
		public object Value(SqlToken t)
		{
			switch (t.Kind)
			{
				case SqlTokenKind.String:
					return t.Value;
				case SqlTokenKind.Number:
					int i;
					long l;
					if (int.TryParse(t.Text, out i)) return i;
					if (long.TryParse(t.Text, out l)) return l;
					return t.Text;
				case SqlTokenKind.Variable:
					object value;
					if (_Parameters != null && _Parameters.TryGetValue(t.Text, out value)) return value;
					throw new SqlError(137, 15, 2, t.Line, string.Format("Must declare the scalar variable \"{0}\".", t.Text));
				case SqlTokenKind.SystemVariable:
					return SystemVariable(t);
			}
			if (t.Is("NULL")) return null;
			if (t.IsName) return t.Value;
			throw SqlError.Syntax(t);
		}

		private object SystemVariable(SqlToken t)
		{
			switch (t.Text.ToUpperInvariant())
			{
				case "@@MICROSOFTVERSION": return _Instance.MicrosoftVersion;
				case "@@SERVERNAME": return _Instance.ServerName;
				case "@@SERVICENAME": return _Instance.InstanceName;
				case "@@SPID": return _Spid;
				case "@@VERSION": return "SqlServerStandIn (stand-in for SQL Server) " + _Instance.Version;
			}
			throw SqlError.Syntax(t);
		}

		private object Function(SqlToken name, List<object> args)
		{
			switch (name.Text.ToUpperInvariant())
			{
				case "SERVERPROPERTY":
					switch (Convert.ToString(args[0]).ToUpperInvariant())
					{
						case "PRODUCTVERSION": return _Instance.Version.ToString();
						case "MACHINENAME": return Environment.MachineName;
						case "SERVERNAME": return _Instance.ServerName;
						case "INSTANCENAME": return _Instance.ServerName.Contains("\\") ? _Instance.InstanceName : null;
						case "INSTANCEDEFAULTBACKUPPATH": return Path.Combine(_Instance.DataFolder, "Backup") + Path.DirectorySeparatorChar;
						case "INSTANCEDEFAULTDATAPATH":
						case "INSTANCEDEFAULTLOGPATH": return _Instance.DataFolder + Path.DirectorySeparatorChar;
					}
					return null;
				case "IS_SRVROLEMEMBER":
					// The one login is the instance's sa: a member of sysadmin, of no other role.
					return string.Equals(Convert.ToString(args[0]), "sysadmin", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
				case "DB_NAME":
					if (args.Count == 0) return _Session.Database;
					int id = Convert.ToInt32(args[0]);
					return id >= 1 && id <= _Instance.Databases.Count ? _Instance.Databases[id - 1].Name : null;
			}
			throw new SqlError(195, 15, 10, name.Line, string.Format("'{0}' is not a recognized built-in function name.", name.Text));
		}

		private static object Column(Dictionary<string, object> row, string name, SqlToken at)
		{
			object value;
			if (row != null && row.TryGetValue(name, out value)) return value;
			throw new SqlError(207, 16, 1, at.Line, string.Format("Invalid column name '{0}'.", name));
		}

		private static bool SameValue(object a, object b)
		{
			if (a == null || b == null) return false;
			if (a is string || b is string) return string.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.OrdinalIgnoreCase);
			return Convert.ToInt64(a) == Convert.ToInt64(b);
		}

		private List<Dictionary<string, object>> Table(string name, SqlToken at, out string[] columns)
		{
			var rows = new List<Dictionary<string, object>>();
			switch (name.ToLowerInvariant())
			{
				case "databases":
					// Only these eight columns of sys.databases exist here, so SELECT * returns
					// them alone, and naming any other column raises error 207.
					columns = new[] { "name", "database_id", "state", "state_desc", "recovery_model", "recovery_model_desc", "is_read_only", "is_in_standby" };
					for (int i = 0; i < _Instance.Databases.Count; i++)
					{
						DatabaseEntry d = _Instance.Databases[i];
						bool standby = d.State == "STANDBY";
						string state = standby ? "ONLINE" : d.State;
						rows.Add(Row(columns, d.Name, i + 1, Array.IndexOf(StateNames, state), state,
							Array.IndexOf(RecoveryNames, d.RecoveryModel), d.RecoveryModel, standby, standby));
					}
					return rows;
				case "master_files":
					columns = new[] { "database_id", "file_id", "type", "type_desc", "name", "physical_name", "state_desc", "size" };
					for (int i = 0; i < _Instance.Databases.Count; i++)
					{
						DatabaseEntry d = _Instance.Databases[i];
						rows.Add(Row(columns, i + 1, 1, 0, "ROWS", d.Name, d.DataFile, d.State, Pages(d.DataFile)));
						rows.Add(Row(columns, i + 1, 2, 1, "LOG", d.Name + "_log", d.LogFile, d.State, Pages(d.LogFile)));
					}
					return rows;
			}
			throw new SqlError(208, 16, 1, at.Line, string.Format("Invalid object name '{0}'.", name));
		}

		/// <summary>A file's size in SQL Server's 8 KB pages.</summary>
		public static int Pages(string file)
		{
			return File.Exists(file) ? (int)((new FileInfo(file).Length + 8191) / 8192) : 0;
		}

		private static Dictionary<string, object> Row(string[] columns, params object[] values)
		{
			var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < columns.Length; i++) row[columns[i]] = values[i];
			return row;
		}
	}
}
