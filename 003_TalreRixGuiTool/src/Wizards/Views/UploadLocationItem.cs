using TalreRix.GuiTool.Forms.UploadProviders;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Wizards.Views
{
    /// <summary>
    /// An upload location of a backup wizard's upload page: checked, the backup's revision is
    /// queued for it.
    /// </summary>
    internal class UploadLocationItem : ILocationItem
    {
        public readonly BaseUploadTaskInfo Task;

        public UploadLocationItem(BaseUploadTaskInfo task)
        {
            Task = task;
        }

        public bool CheckedState
        {
            get { return Task.Status == CommonStatus.Active; }
            set { Task.Status = value ? CommonStatus.Active : CommonStatus.Inactive; }
        }

        public Schedule2UploadLocationInfo GetPackInfo()
        {
            return new Schedule2UploadLocationInfo { LocationId = Task.LocationId, ExpireInDays = Task.ExpireInDays, ExpireLength = Task.ExpireLength };
        }

        /// <summary>
        /// The expiration period of the copies on the location, as the page's ExpirationPeriodControl
        /// gives it: count days (displayDays), or count full-backup sets; 0 keeps the copies. A
        /// backup run now has no backup set length.
        /// </summary>
        public void InitExpirationControl(bool displayDays, int count, int length)
        {
            Task.ExpireInDays = displayDays;
            Task.ExpireLength = count;
        }

        /// <summary>
        /// A backup encrypted already is not encrypted again on its way to the web storage.
        /// </summary>
        public void SetAlreadyEncrypted(bool alreadyEncrypted, string passphrase)
        {
            var cloud = Task as SqlCloudTaskInfo;
            if (cloud != null && alreadyEncrypted)
            {
                cloud.EncryptOnFly = false;
                cloud.Passphrase = passphrase;
            }
        }

        public string ValidateData()
        {
            return string.Empty;
        }

        public override string ToString()
        {
            return Task.GetSummary();
        }
    }
}
