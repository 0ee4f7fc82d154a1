using System;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;

namespace TalreRix.RepositoryBLL.Utils
{
	/// <summary>
	/// Sorts errors into those the user can act on (a message is enough) and faults of the program
	/// (worth a report).
	/// </summary>
	public static class ExceptionProcessing
	{
		public static ExceptionResult GetFriendlyMessage(Exception ex)
		{
			if (ex is KnownException)
				return new ExceptionResult(ex.Message, false);

			var sqlEx = ex as SqlException;
			if (sqlEx != null)
				return new ExceptionResult(sqlEx.Message, false);

			if (ex is WebException || ex is SocketException)
				return new ExceptionResult("The agent is not accessible: " + ex.Message, false);

			if (ex is UnauthorizedAccessException || ex is System.IO.IOException)
				return new ExceptionResult(ex.Message, false);

			return new ExceptionResult(ex.Message, true);
		}
	}
}
