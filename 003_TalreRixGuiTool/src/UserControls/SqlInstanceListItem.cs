/*
 * Holds a SQL Server name paired with a flag marking it local, set through the public fields or
 * the two-argument constructor.
 */
using System.Data.Sql;

namespace TalreRix.GuiTool.UserControls
{
    public class SqlInstanceListItem
    {
        
        public string SqlServerName;
        public bool IsLocal;

        public SqlInstanceListItem()
        {
        }

        public SqlInstanceListItem(string sqlServerName, bool isLocal)
        {
            SqlServerName = sqlServerName;
            IsLocal = isLocal;
        }
    }
}
