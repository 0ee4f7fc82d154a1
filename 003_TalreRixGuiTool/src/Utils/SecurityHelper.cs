using System.Data.SqlClient;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Checks and offers around the rights that backing up and restoring take.
    /// </summary>
    internal static class SecurityHelper
    {
        /// <summary>
        /// Empty when the agent, running as the account given, can create the folder (or has it);
        /// else why not.
        /// </summary>
        public static string ValidateWritePermissionsForAccount(string accountName, IServiceManager_10 serviceManager, string folder)
        {
            var result = serviceManager.CreateFolder(folder);
            return string.IsNullOrEmpty(result.Error) ? string.Empty
                : string.Format("The account {0} can't write into '{1}': {2}", accountName, folder, result.Error);
        }

        /// <summary>
        /// Whether the login a backup runs with can back up on the server: with Windows
        /// authentication the agent's service account (when checkAgent), offered the sysadmin role
        /// through the registration's login where it lacks it; else the SQL Server login itself.
        /// </summary>
        public static bool CanPerformOperation(IInformer informer, AgentWrapper agent, ConnectionSettings registration, ConnectionSettings backupLogin, bool checkAgent)
        {
            if (backupLogin.OwnAuth)
            {
                if (!checkAgent)
                    return true;
                var result = agent.QueryExecutor.IsServiceHasSaPermission(backupLogin.Instance);
                if (!string.IsNullOrEmpty(result.Error))
                {
                    informer.ShowError(result.Error);
                    return false;
                }
                return result.Value || SuggestToGrantSaPermission(informer, agent, registration,
                    string.Format("The account the agent runs under is not a member of the sysadmin role on {0}.", backupLogin.Instance));
            }
            try
            {
                // the role is the server's: master is there before the database a restore makes
                using (var adapter = new SqlAdapter(backupLogin.GetSqlConnectionString("master")))
                {
                    adapter.Open();
                    if (adapter.CanBackupAndRestore())
                        return true;
                }
                informer.ShowError(string.Format("The login {0} is not a member of the sysadmin role on {1}.", backupLogin.Login, backupLogin.Instance));
            }
            catch (SqlException exc)
            {
                informer.ShowError(ExceptionProcessing.GetFriendlyMessage(exc).Message);
            }
            return false;
        }

        /// <summary>
        /// Says that the login is no sysadmin of the server and asks whether to go on with it;
        /// true to go on.
        /// </summary>
        public static bool InformWhenUserIsNotSysadmin(Form owner, bool isLocalServer, SqlServerInfo info)
        {
            string text = string.Format("The login {0} is not a member of the sysadmin role on {1}, so {2} cannot back up and restore its databases with it.",
                info.WinAuth ? "of your Windows account" : info.Login, info.Name, AppInfo.Name);
            if (isLocalServer)
                text += " An administrator of this computer may log in with Windows authentication instead.";
            return MsgBox.ShowYesNo(owner, text + "\r\n\r\nDo you want to continue?") == DialogResult.Yes;
        }

        /// <summary>
        /// Offers to make the account the agent runs under a sysadmin of the server, logging in
        /// with the given settings to grant it; true when the role was granted.
        /// </summary>
        public static bool SuggestToGrantSaPermission(IInformer informer, AgentWrapper agent, ConnectionSettings settings, string message)
        {
            if (!informer.ShowYesNo(message + "\r\n\r\nDo you want to grant the sysadmin role to the account the agent runs under?"))
                return false;
            var userName = agent.QueryExecutor.GetAgentServiceUserName(settings.Instance);
            if (!string.IsNullOrEmpty(userName.Error))
            {
                informer.ShowError(userName.Error);
                return false;
            }
            var info = new SqlServerInfo { Name = settings.Instance, WinAuth = settings.OwnAuth, Login = settings.Login, Password = settings.Password };
            try
            {
                using (var adapter = new SqlAdapter(info))
                {
                    adapter.Open();
                    adapter.GrantSA_Privs(userName.Value);
                }
                return true;
            }
            catch (SqlException exc)
            {
                informer.ShowError(ExceptionProcessing.GetFriendlyMessage(exc).Message);
                return false;
            }
        }

        /// <summary>
        /// The reason a passphrase and its confirmation can't be taken, or an empty string.
        /// </summary>
        public static string ValidatePassphrase(string passphrase, string confirmation)
        {
            if (string.IsNullOrEmpty(passphrase))
                return "Please specify a passphrase.";
            if (passphrase != confirmation)
                return "The passphrase and its confirmation do not match.";
            return string.Empty;
        }
    }
}
