/*
 * A list of database items that also carries the error text from building it, empty when it was
 * built without error.
 */
using System.Collections.Generic;

namespace TalreRix.GuiTool.Engine
{
    public class DatabaseItemList : List<DatabaseItem>
    {
        public readonly string Error;

        public DatabaseItemList(string error)
        {
            Error = error;
        }
    }
}
