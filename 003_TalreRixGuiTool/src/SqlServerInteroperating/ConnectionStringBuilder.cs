using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    /// <summary>
    /// The connection string the GUI opens a registered server with.
    /// </summary>
    internal static class ConnectionStringBuilder
    {
        public static string GetConnectionString(SqlServerInfo info)
        {
            return info.GetConnectionString();
        }
    }
}
