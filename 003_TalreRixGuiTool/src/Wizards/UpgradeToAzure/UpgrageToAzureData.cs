/*
 * State shared by all pages of the upgrade wizard, plus the messages they show. It holds the
 * environment, the SQL server item and an options model built from them. It also holds the flags
 * pages set as the wizard runs: IsConfirmed, IsAlreadyUpdated and ErrorMessage. Agent access goes
 * through GetQueryExecutor and GetFeatures, which return null when the server, its agent or the
 * needed part is missing. The cloud size and the agent count read from the features feed the text
 * of the start, intro and confirmation messages.
 */
using System.Text;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure
{
    internal class UpgrageToAzureData
    {
        public readonly OptionsFormData Options;

        public readonly AppEnvironment Env;
        public readonly SqlServerItem SqlServer;
        public bool IsConfirmed;
        public bool IsAlreadyUpdated;
        public string ErrorMessage;

        /// <summary>
        /// Id of the storage chosen on the cloud storage tab, or 0 when any link from Options to
        /// CurrentStorage is null.
        /// </summary>
        public int SelectedStorageId
        {
            get
            {
                if (Options == null || Options.CloudStorageTab == null || Options.CloudStorageTab.CurrentStorage == null)
                    return 0;

                return Options.CloudStorageTab.CurrentStorage.Id;
            }
        }


        public UpgrageToAzureData(AppEnvironment env, SqlServerItem server)
        {
            Env = env;
            SqlServer = server;

            // Options is built once, here, from the same environment and server, so the storage
            // list loaded into its CloudStorageTab and the selection read back later share one
            // object.
            var oOptionsModel = new OptionsFormModel(Env, SqlServer);
            Options = new OptionsFormData(oOptionsModel);
        }


        public IServiceManager_10 GetQueryExecutor()
        {
            // Returns null unless the agent reports that it can execute queries; the storage page
            // treats null as an inaccessible agent.
            if (SqlServer == null || SqlServer.Agent == null || !SqlServer.Agent.CanExecuteQueries())
                return null;

            return SqlServer.Agent.QueryExecutor;
        }

        public FeaturesManager GetFeatures()
        {
            if (SqlServer == null || SqlServer.Agent == null || SqlServer.Agent.Features == null)
                return null;

            return SqlServer.Agent.Features;
        }


        public long GetCurrentCloudDataSize()
        {
            var oFeatures = GetFeatures();
            if (oFeatures != null)
                return oFeatures.GetQuotaValue(QuotaLimit.CloudStorage);

            // Fallback when no features are available. 25*1024*1024 is computed as an int
            // (26,214,400), then the long factor makes the product 26,843,545,600 bytes, or 25
            // GiB, without int overflow.
            return 25*1024*1024*1024L;
        }


        public string GetStartQuestion()
        {
            var fCloudSize = GetCurrentCloudDataSize();

            // The offered size is twice the current one: {0} gets the doubled size and {1} the
            // current size, for example 53,687,091,200 and 26,843,545,600 bytes with the fallback,
            // before formatting.
            var sMsg = string.Format(
                "The new version of the SQL Cloud Backup introduces new, much faster and reliable SQL Cloud Backup web storage services.\r\n\r\n" +
                "Please upgrade your subscription and migrate to the new servers. The upgrade is completely FREE!\r\n\r\n" +
                "After upgrade you will get:\r\n" +
                " - Ability to upload your database backups to storage servers located in 5 US regions and 2 Europe regions\r\n" +
                " - Much faster upload and download\r\n" +
                " - 2x your cloud storage at no additional cost! You will get {0} instead of {1} now.\r\n\r\n" +
                "Do you want to upgrade your subscription now?\r\n",
                DataFormater.GetFormatSizeWithRound(2*fCloudSize), DataFormater.GetFormatSizeWithRound(fCloudSize));

            return sMsg;
        }


        /// <summary>
        /// Like GetCurrentCloudDataSize, this method tolerates missing features; the agent note is
        /// then omitted.
        /// </summary>
        public string GetIntroMessage()
        {
            var fCloudSize = GetCurrentCloudDataSize();
            var oFeatures = GetFeatures();

            string sTmp;
            // The agent note fills placeholder {2}, inside the last sentence before its full stop,
            // and only when more than one agent is activated; with one agent or none the sentence
            // ends plainly.
            if (oFeatures != null && oFeatures.Info.ActivatedAgentCount > 1)
                sTmp = " and you will need to upgrade all your SQL Cloud Backup agents to the latest version";
            else
                sTmp = string.Empty;

            var sb = new StringBuilder();
            sb.AppendFormat(
                "This wizard helps you to upgrade your subscription and migrate your account to new, much faster and reliable SQL Cloud Backup web storage services.\r\n\r\n" +
                "After upgrade you will get:\r\n" +
                " \u2022  Ability to upload your database backups to storage servers located in 5 US regions and 2 Europe regions\r\n" +
                " \u2022  Much faster upload and download\r\n" +
                " \u2022  2x your cloud storage at no additional cost! You will get {0} instead of {1} now.\r\n\r\n" +
                "Please note that when upgrade is completed you will not be able to switch back to old storage servers{2}.\r\n",
                DataFormater.GetFormatSizeWithRound(2 * fCloudSize), DataFormater.GetFormatSizeWithRound(fCloudSize), sTmp);

            return sb.ToString();
        }

        public string GetConfirmationMessage()
        {
            var oFeatures = GetFeatures();
            // Unlike the methods above, this one checks nothing for null, so it needs loaded
            // features and a storage selected on the options tab, as SelectStorageModel.Validate
            // requires before the wizard moves on.
            var storage = Options.CloudStorageTab.CurrentStorage.Name;
            string sTmp;
            if (oFeatures.Info.ActivatedAgentCount > 1)
                sTmp = " and you will need to upgrade all your SQL Cloud Backup agents to the latest version";
            else
                sTmp = string.Empty;


            var sMsg = string.Format(
                "You have chosen the {0} storage region. You can change the selected region anytime in the program options.\r\n\r\n" +
                "Please note that new storage servers has some disadvantages in compare to old servers:\r\n\r\n" +
                " \u2022   You cannot download a single file that contains full backup, all consecutive deduplicated backups and\r\n" +
                "     differential/transaction log backups. Each backup will be downloaded as a separate file.\r\n\r\n" +
                " \u2022   You cannot delete a single backup in the web storage. You should delete the entire backup set.\r\n\r\n" +
                "However, significantly increased upload/download speed and storage size eliminate these disadvantages.\r\n\r\n" +
                "Please note that when upgrade is completed you will not be able to switch back to old storage servers{1}.\r\n",
                storage, sTmp);

            return sMsg;
        }
    }
}
