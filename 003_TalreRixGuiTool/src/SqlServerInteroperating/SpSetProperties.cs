/*
 * Describes a SQL Server's stored procedure set and agent through plain public fields that other
 * code fills in, and derives three decisions from them. All three getters read HowToUpdateSpSet,
 * so an installed set is usable only when neither side is marked as needing an update, and
 * installing is never offered for a local server.
 */
namespace TalreRix.GuiTool.SqlServerInteroperating
{
    using TalreRix.GuiTool.Engine;
    using TalreRix.SharedLocalBLL.DAL;

    internal class SpSetProperties
    {
        public bool CanUseSpSet
        {
            get
            {
                if (!SpSetInstalled)
                    return false;

                if (HowToUpdateSpSet == SpSetUpdateVariant.NeedUpdateConsole || HowToUpdateSpSet == SpSetUpdateVariant.NeedUpdateSpSet)
                    return false;

                return true;
            }
        }

        public bool NeedToInstallSpSet
        {
            get
            {
                if (IsLocalServer)
                    return false;
                
                // A missing set, or one too old for the console's backward interface, has to be
                // installed again.
                if (!SpSetInstalled || HowToUpdateSpSet == SpSetUpdateVariant.NeedUpdateSpSet)
                    return true;

                return false;
            }
        }

        public bool CanToInstallSpSet
        {
            get
            {
                if (IsLocalServer)
                    return false;

                if (HowToUpdateSpSet == SpSetUpdateVariant.NeedUpdateConsole)
                    return false;

                return true;
            }
        }

        public bool HasSaPermission;
        
        public bool SpSetInstalled;
        
        public SpSetVersion StoredProceduresVersion;

        public ServiceState ServiceStatus;

        public AgentConfigSettings ConfigSettings;

        public bool IsLocalServer;

        public int ConfigVersion;

        public SpSetUpdateVariant HowToUpdateSpSet;

        public bool NeedToInstallAgent;
    }
}
