/*
 * Decides whether the console or the server's stored procedure set must be updated by comparing
 * versions. Equal versions need nothing. A newer server forces a console update only when it can't
 * serve the console's interface. An older server is either forced to update or only advised to.
 */
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.SqlServerInteroperating
{
    public class SpSetVersionValidator
    {
        public SpSetVersionValidator(SpSetVersion consoleVersion)
        {
            ConsoleVersion = consoleVersion;
        }

        public SpSetUpdateVariant NeedUpdateSpSet(SpSetVersion serverVersion)
        {
            if (ConsoleVersion.Version == serverVersion.Version)
                return SpSetUpdateVariant.NoAction;

            if (ConsoleVersion.Version < serverVersion.Version)
            {
                // Example: with console InterfaceVersion 3 and server BackInterfaceVersion 4, the
                // result is NeedUpdateConsole.
                if (ConsoleVersion.InterfaceVersion < serverVersion.BackInterfaceVersion)
                    return SpSetUpdateVariant.NeedUpdateConsole;

                return SpSetUpdateVariant.NoAction;
            }

            // if serverVersion.Version < consoleVersion.Version
            if (ConsoleVersion.BackInterfaceVersion > serverVersion.InterfaceVersion)
                return SpSetUpdateVariant.NeedUpdateSpSet;

            return SpSetUpdateVariant.SuggestUpdateSpSet;
        }

        private SpSetVersion ConsoleVersion;
    }
}
