/*
 * Asks a server for the version of its stored procedure set by running dbo.sp_talrerix_getversion
 * as a stored procedure on the caller's connection, which must already be open, and builds an
 * SpSetVersion from the first row.
 */
namespace TalreRix.GuiTool.SqlServerInteroperating
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    internal static class SpSetVersionRetriever
    {
        public static SpSetVersion GetVersion(SqlConnection connection)
        {
            using (var command = new SqlCommand())
            {
                command.Connection = connection;
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "dbo.sp_talrerix_getversion";

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // GetInt32 doesn't work, it doesn't take into account NULL
                        int version = GetInt32(reader, "Version");
                        int interfaceVersion = GetInt32(reader, "InterfaceVersion");
                        int backwardInterfaceVersion = GetInt32(reader, "BackwardInterfaceVersion");

                        return new SpSetVersion(version, interfaceVersion, backwardInterfaceVersion);
                    }
                }
            }

            // When no row comes back the result is (0, 0, 0), which differs from the -1 used for
            // NULL columns.
            return new SpSetVersion(0, 0, 0);

        }

        private static int GetInt32(SqlDataReader reader, string name)
        {
            object value = reader[name];
            // A NULL column gives -1, and any other value goes through Convert.ToInt32.
            if ((value == null) || (value is DBNull))
                return -1;

            return Convert.ToInt32(value);
        }
    }
}
