/*
 * Wraps whatever is known about one database so the GUI can show it, combining up to three
 * sources: live properties, backup schedule info and restore info from the agent. The name comes
 * from the first source that is present. The display checks, node text and tooltip all read these
 * same three fields. AreEquals compares only the state that changes how a node looks, so the
 * caller can tell whether a node needs redrawing.
 */
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using System;

namespace TalreRix.GuiTool.Engine
{
    public class DatabaseItem
    {
        /// <summary>
        /// Any of these three may be null: Properties is null when the database does not exist
        /// live, and the other two are null when the agent has no data for it.
        /// </summary>
        public TalreRix.SharedLocalBLL.DAL.LiveDbProperties Properties;
        public TalreRix.SharedLocalBLL.DAL.DatabaseToScheduleInfo BackedUpDb;
        public TalreRix.SharedLocalBLL.DAL.DatabaseItemInfo RestoredDb;

        /// <summary>
        /// Sources are tried in a fixed order: live properties first, then backup info, then
        /// restore info. The result is empty when all three are null.
        /// </summary>
        public string Name
        {
            get
            {
                if (Properties != null) return Properties.Name;
                if (BackedUpDb != null) return BackedUpDb.DatabaseName;
                if (RestoredDb != null) return RestoredDb.Name;
                return string.Empty;
            }
        }

        public bool IsNotExists { get { return Properties == null; } }

        /// <summary>
        /// Zero means there is no backup info. HasSchedule treats only positive ids as a real
        /// schedule.
        /// </summary>
        public int ScheduleGroupId
        {
            get { return BackedUpDb == null ? 0 : BackedUpDb.ScheduleGroupId; }
        }

        public int BackupDatabaseId
        {
            get { return BackedUpDb == null ? 0 : BackedUpDb.DatabaseId; }
        }

        public bool HasSchedule { get { return BackedUpDb != null && BackedUpDb.ScheduleGroupId > 0; } }

        /// <summary>
        /// BackedUpDb is always taken from the agent info, so a null infoFromAgent leaves both
        /// BackedUpDb and RestoredDb null. A null dbProperties marks the database as not existing.
        /// </summary>
        public DatabaseItem(TalreRix.SharedLocalBLL.DAL.LiveDbProperties dbProperties, TalreRix.SharedLocalBLL.DAL.DatabaseItemInfo infoFromAgent)
        {
            if (infoFromAgent != null)
            {
                RestoredDb = infoFromAgent;
                BackedUpDb = infoFromAgent.BackedUpDb;
            }
            Properties = dbProperties;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Names are not compared. Two items count as equal when their schedule id, restoring task
        /// id, existence and (if both have live properties) state flags all match.
        /// </summary>
        public static bool AreEquals(DatabaseItem obj1, DatabaseItem obj2)
        {
            if (obj1 == obj2) return true; // by pointers

            if (obj1 == null || obj2 == null) return false; // one of them is null

            if (obj1.ScheduleGroupId != obj2.ScheduleGroupId) return false;

            // A missing restore record counts as task id 0, so it matches a record whose
            // RestoringTaskId is 0.
            int restoring1 = obj1.RestoredDb == null ? 0 : obj1.RestoredDb.RestoringTaskId;
            int restoring2 = obj2.RestoredDb == null ? 0 : obj2.RestoredDb.RestoringTaskId;
            if (restoring1 != restoring2) return false;
            
            if (obj1.IsNotExists != obj2.IsNotExists) return false;

            // If only one side has Properties, the IsNotExists check above has already returned
            // false.
            if (obj1.Properties != null && obj2.Properties != null)
            {
                // Иконка не обновится при смене ResadOnly / Standby / Restoring, если это не обработать в явном виде
                if (obj1.Properties.State != obj2.Properties.State) return false;
                if (obj1.Properties.IsReadOnly != obj2.Properties.IsReadOnly) return false;
                if (obj1.Properties.IsInStandBy != obj2.Properties.IsInStandBy) return false;
                if (obj1.Properties.IsReadOnly != obj2.Properties.IsReadOnly) return false;
            }

            return true;
        }

        /// <summary>
        /// Only one suffix is added, in priority order. For example, a Restoring database that is
        /// also read-only shows " (Restoring)" alone.
        /// </summary>
        public string GetNodeText()
        {
            string text = Name;
            if (IsNotExists) text += " (not exists)";
            else if (Properties != null)
            {
                if (Properties.State == TalreRix.SharedLocalBLL.DAL.DatabaseState.Restoring)
                {
                    text += " (Restoring)";
                }
                else if (Properties.IsReadOnly && Properties.IsInStandBy)
                {
                    text += " (Standby / Read-Only)";
                }
                else if (Properties.IsReadOnly) text += " (Read-Only)";
                else if (Properties.IsInStandBy) text += " (Standby)";
            }
            return text;
        }

        public string GetNodeTooltip()
        {
            string text = string.Empty;

            if (BackedUpDb != null && BackedUpDb.ScheduleGroupId > 0)
            {
                text += "Database is backing up by schedule";
            }

            if (RestoredDb != null && RestoredDb.RestoringTaskId > 0)
            {
                // The newline is added only when the backup line is already present, so a lone
                // restore message has no leading break.
                if (text.Length > 0) text += Environment.NewLine;
                text += "Database is restoring by schedule";
            }

            return text;
        }
    }
}
