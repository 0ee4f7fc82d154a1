/*
 * Pairs a selected server with an optional database and the kind of object that was selected, and
 * works out once whether the agent holds data for it. Query execution goes through the instance's
 * agent and is refused when the instance is null or cannot run queries. Two comparisons exist:
 * IsEqualTo checks that both point to the same objects, while AreEquals matches server and
 * database names without regard to case.
 */
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Engine
{
    public class InstanceAndDb
    {
        public readonly SqlServerItem Instance;
        public readonly DatabaseItem Db;
        public readonly SelectedObjectType Type;
        public readonly bool AgentHasData;

        public InstanceAndDb(SelectedObjectType type, SqlServerItem instance, DatabaseItem db)
        {
            Type = type;
            Instance = instance;
            Db = db;
            // AgentHasData is computed once here, so later changes to Db's backup or restore info
            // are not reflected in it.
            AgentHasData = Detect_AgentHasData(type, instance, db);
        }

        private bool Detect_AgentHasData(SelectedObjectType type, SqlServerItem instance, DatabaseItem db)
        {
            // A server always counts as having agent data. A database counts only when it has
            // backup or restore info. Any other selection type counts as having none.
            switch (type)
            {
                case SelectedObjectType.SqlServer:
                    return true;
                case SelectedObjectType.Database:
                    if (db != null && (db.BackedUpDb != null || db.RestoredDb != null)) return true;
                    return false;
                default:
                    return false;
            }
        }

        #region Methods
        public bool CanExecuteQueries()
        {
            if (Instance == null || !Instance.CanExecuteQueries()) return false;
            return true;
        }
        /// <summary>
        /// Returns null whenever CanExecuteQueries is false, so callers must check for null.
        /// </summary>
        public TalreRix.SharedLocalBLL.IServiceManager_10 GetExecutor()
        {
            if (!CanExecuteQueries()) return null;

            return Instance.Agent.QueryExecutor;
        }
        /// <summary>
        /// Instance and Db are compared by reference, so equal-looking copies are not equal.
        /// </summary>
        public bool IsEqualTo(InstanceAndDb obj)
        {
            if (obj == null || Type != obj.Type || Instance != obj.Instance || Db != obj.Db) return false;
            return true;
        }
        /// <summary>
        /// Two null items, or items whose server name is null or empty, are never equal, even when
        /// obj1 and obj2 are the same object. Database names are compared only for Database
        /// selections; for other types only the server names matter.
        /// </summary>
        internal static bool AreEquals(InstanceAndDb obj1, InstanceAndDb obj2)
        {
            if (obj1 == null || obj2 == null) return false;

            if (obj1.Type != obj2.Type) return false;

            string name1 = (obj1.Instance != null && obj1.Instance.SqlServerInfo != null) ? obj1.Instance.SqlServerInfo.Name : null;
            string name2 = (obj2.Instance != null && obj2.Instance.SqlServerInfo != null) ? obj2.Instance.SqlServerInfo.Name : null;
            if (string.IsNullOrEmpty(name1) || string.IsNullOrEmpty(name2) || string.Compare(name1, name2, true) != 0) return false;

            // этот вид сравнения используем только для обновления отображения, и только для сервера и базы данных
            if (obj1.Type == SelectedObjectType.Database)
            {
                string dbName1 = obj1.Db != null ? obj1.Db.Name : null;
                string dbName2 = obj2.Db != null ? obj2.Db.Name : null;
                if (string.IsNullOrEmpty(dbName1) || string.IsNullOrEmpty(dbName2) || string.Compare(dbName1, dbName2, true) != 0) return false;
            }
            return true;
        }
        #endregion
    }
}
