using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The upload locations kept in the main storage's UploadLocations table.
	/// </summary>
	public class UploadLocationList
	{
		private readonly SqliteStorage _Storage;

		public UploadLocationList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		public UploadLocationInfo[] GetAll()
		{
			var list = new List<UploadLocationInfo>();
			using (var connection = _Storage.OpenConnection())
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT Id, Type, XmlParameters FROM UploadLocations ORDER BY Id";
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new UploadLocationInfo
						{
							Id = reader.GetInt32(0),
							Type = (UploadStorageType)reader.GetInt32(1),
							XmlParameters = reader.IsDBNull(2) ? null : reader.GetString(2)
						});
			}
			return list.ToArray();
		}
	}
}
