using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Queries to a SQL Server over one connection; a connection given to it stays its owner's.
	/// </summary>
	public class SqlAdapter : IDisposable
	{
		private readonly SqlConnection _Connection;
		private readonly bool _OwnsConnection;

		public SqlAdapter(string connectionString)
		{
			_Connection = new SqlConnection(connectionString);
			_OwnsConnection = true;
		}

		public SqlAdapter(SqlConnection connection)
		{
			_Connection = connection;
		}

		public void Open()
		{
			_Connection.Open();
		}

		/// <summary>
		/// @@microsoftversion holds the major version in its top byte, the minor in the next and
		/// the build in the low word.
		/// </summary>
		public static Version GetSqlVersion(int microsoftVersion)
		{
			return new Version((microsoftVersion >> 24) & 0xFF, (microsoftVersion >> 16) & 0xFF, microsoftVersion & 0xFFFF);
		}

		public List<LiveDbProperties> GetDbListWithProperties()
		{
			var result = new List<LiveDbProperties>();
			using (var command = new SqlCommand("SELECT name, state, is_read_only, is_in_standby FROM sys.databases", _Connection))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					result.Add(new LiveDbProperties
					{
						Name = reader.GetString(0),
						State = (DatabaseState)Convert.ToInt32(reader.GetValue(1)),
						IsReadOnly = Convert.ToBoolean(reader.GetValue(2)),
						IsInStandBy = Convert.ToBoolean(reader.GetValue(3))
					});
				}
			}
			return result;
		}

		public void Dispose()
		{
			if (_OwnsConnection)
				_Connection.Dispose();
		}
	}
}
