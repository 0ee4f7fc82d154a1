/*
 * Defines the data the options dialog edits: a container with one field per tab, plus a data class
 * for each tab. Each tab class offers a default constructor for fresh values, a copy constructor
 * used to keep a copy of the loaded values, and an equality test that page models use to decide
 * whether saving is needed. The notifications data converts to and from TransNotificationSettings
 * and carries its schedule as XML. The cloud storage data copies its storage list item by item.
 */
using System;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    /// <summary>
    /// Page models hold references to these tab objects, so the form model and the pages share the
    /// same instances.
    /// </summary>
    class OptionsFormData
    {
        public AuthTabData AuthTab;
        public ConnectionTabData ConnectionTab;
        public NotificationsTabData NotificationsTab;
        public FileBackupTabData FileBackupTab;
        public CloudStorageTabData CloudStorageTab;
        public AdvancedTabData AdvancedTab;

        /// <summary>
        /// Set only by the first constructor; the copy constructor leaves it null.
        /// </summary>
        internal OptionsFormModel Model;

        public OptionsFormData(OptionsFormModel model)
        {
            this.Model = model;
            AuthTab = new AuthTabData();
            ConnectionTab = new ConnectionTabData();
            NotificationsTab = new NotificationsTabData();
            FileBackupTab = new FileBackupTabData();
            CloudStorageTab = new CloudStorageTabData();
            AdvancedTab = new AdvancedTabData();
        }

        /// <summary>
        /// Each tab object is cloned through its own copy constructor, so the copy is separate from
        /// the original at the tab level.
        /// </summary>
        public OptionsFormData(OptionsFormData original)
        {
            AuthTab = new AuthTabData(original.AuthTab);
            ConnectionTab = new ConnectionTabData(original.ConnectionTab);
            NotificationsTab = new NotificationsTabData(original.NotificationsTab);
            FileBackupTab = new FileBackupTabData(original.FileBackupTab);
            CloudStorageTab = new CloudStorageTabData(original.CloudStorageTab);
            AdvancedTab = new AdvancedTabData(original.AdvancedTab);
        }
    }

    public class AuthTabData
    {
        public string Login;
        public string Password;

        public AuthTabData(AuthTabData original)
        {
            this.Login = original.Login;
            this.Password = original.Password;
        }
        public AuthTabData() { }

        public bool IsEquals(AuthTabData obj)
        {
            // Plain string comparison, so null and an empty string count as different: a login
            // loaded as null and then typed as empty counts as a change.
            return this.Login == obj.Login && this.Password == obj.Password;
        }
    }

    public class ConnectionTabData
    {
        public int Port;
        public bool LocalOnly;
        public bool AddFirewallException;

        public ConnectionTabData() { }

        public ConnectionTabData(ConnectionTabData original)
        {
            this.Port = original.Port;
            this.LocalOnly = original.LocalOnly;
            this.AddFirewallException = original.AddFirewallException;
        }

        public bool IsEquals(ConnectionTabData obj)
        {
            return this.AddFirewallException == obj.AddFirewallException && this.LocalOnly == obj.LocalOnly &&
                   this.Port == obj.Port;
        }
    }

    public class AdvancedTabData
    {
        public bool ValidateIntegrity;
        public int ValidationCpuUsage;
        public bool AllowSendErrorReports;
        public bool DisableAD;
        public int StoreHistoryLengthInMonths;

        public AdvancedTabData(AdvancedTabData original)
        {
            this.ValidateIntegrity = original.ValidateIntegrity;
            this.ValidationCpuUsage = original.ValidationCpuUsage;
            this.AllowSendErrorReports = original.AllowSendErrorReports;
            this.DisableAD = original.DisableAD;
            this.StoreHistoryLengthInMonths = original.StoreHistoryLengthInMonths;
        }

        public AdvancedTabData()
        { }

        /// <summary>
        /// NeedRestartAgent also relies on this check to decide on a restart.
        /// </summary>
        public bool IsEquals(AdvancedTabData obj)
        {
            return ValidateIntegrity == obj.ValidateIntegrity &&
                   ValidationCpuUsage == obj.ValidationCpuUsage &&
                   AllowSendErrorReports == obj.AllowSendErrorReports &&
                   DisableAD == obj.DisableAD &&
                   StoreHistoryLengthInMonths == obj.StoreHistoryLengthInMonths;
        }
    }

    public class NotificationsTabData
    {
        public bool SendOnSuccess;
        public string OnSuccessSpecifiedEmailList;
        /// <summary>
        /// Until loaded settings replace them, default recipients are used and Monday is the
        /// weekday.
        /// </summary>
        public bool OnSuccessUseDefaultEmails = true;
        public TimeSpan TimeOnSuccess;
        public byte DaysOfWeek = DayOfWeekUtils.DayOfWeekToByte(DayOfWeek.Monday);

        public bool SendOnError;
        public bool OnErrorUseDefaultEmails = true;
        public bool ReactToWarnings;
        public string OnErrorSpecifiedEmailList;
        public long AgentTimezoneOffset;

        public TransEmailSettings EmailSettings;

        public NotificationsTabData()
        { }
        
        /// <summary>
        /// Copies by going through TransNotificationSettings, so only fields that GetSettings
        /// exports are copied; AgentTimezoneOffset stays zero in the copy.
        /// </summary>
        public NotificationsTabData(NotificationsTabData original)
        {            
            TransNotificationSettings temp = original.GetSettings();
            SetData(temp);            
        }

        public void SetData(TransNotificationSettings settings)
        {
            // A null settings object leaves every field as it was.
            if (settings == null)
            {
                return;
            }

            SendOnSuccess = settings.SendSummaryReports;            
            OnSuccessSpecifiedEmailList = settings.SummaryReportsSpecifiedEmailList;
            OnSuccessUseDefaultEmails = settings.SummaryReportsUseDefaultEmails;

            // The schedule is parsed only when XML is present, and a parse failure is caught and
            // ignored, leaving TimeOnSuccess and DaysOfWeek at their earlier values.
            if (!string.IsNullOrEmpty(settings.SummaryReportsScheduleXml))
            {
                try
                {
                    ScheduleTime time = ScheduleTime.LoadFromXml(settings.SummaryReportsScheduleXml);
                    TimeOnSuccess = time.Time;
                    DaysOfWeek = time.DaysOfWeek;
                }
                catch { }
            }
            
            SendOnError = settings.SendErrorReports;
            OnErrorSpecifiedEmailList = settings.ErrorReportsSpecifiedEmailList;
            OnErrorUseDefaultEmails = settings.ErrorReportsUseDefaultEmails;
            ReactToWarnings = settings.ErrorReportsIncludeWarnings;

            EmailSettings = settings.EmailSettings;
        }

        public TransNotificationSettings GetSettings()
        {
            // Time and weekdays are packed into a ScheduleTime and serialized, which SetData can
            // read back through LoadFromXml.
            ScheduleTime time = new ScheduleTime()
            {
                Time = TimeOnSuccess,
                DaysOfWeek = this.DaysOfWeek
            };

            return new TransNotificationSettings()
            {
                Status = (int)TransNotificationSettings.StatusValue.Active,
                EmailSettings = this.EmailSettings,
                SendSummaryReports = SendOnSuccess,
                SummaryReportsUseDefaultEmails = OnSuccessUseDefaultEmails,
                SummaryReportsSpecifiedEmailList = OnSuccessSpecifiedEmailList,
                SummaryReportsScheduleXml = time.ToXml(),
                SendErrorReports = SendOnError,
                ErrorReportsIncludeWarnings = ReactToWarnings,
                ErrorReportsUseDefaultEmails = OnErrorUseDefaultEmails,
                ErrorReportsSpecifiedEmailList = OnErrorSpecifiedEmailList
            };
        }
    }

    public class FileBackupTabData
    {
        public bool EnableFileBackup;
        /// <summary>
        /// Records the EnableFileBackup value the object was built with; since only the
        /// constructors set it, later edits to EnableFileBackup leave it unchanged.
        /// </summary>
        public bool EnableFileBackupInitValue { get; private set; }
        public bool HasFileBackupTask;

        public FileBackupTabData()
        {
            EnableFileBackupInitValue = EnableFileBackup = false;
        }

        public FileBackupTabData(FileBackupTabData data)
        {
            // The copy starts with both values equal to the source's current EnableFileBackup, so
            // its initial value is the value at the time the copy is made.
            EnableFileBackupInitValue = EnableFileBackup = data.EnableFileBackup;
        }

        internal bool IsEquals(FileBackupTabData data)
        {
            // Only EnableFileBackup takes part in the comparison.
            return EnableFileBackup == data.EnableFileBackup;
        }
    }

    public class CloudStorageTabData
    {
        /// <summary>
        /// Set only by SetData or the copy constructor.
        /// </summary>
        public CloudStorageInfo[] StorageList { get; private set; }
        public CloudStorageInfo CurrentStorage;
        internal ISpeedTestWrapper SpeedTestWrapper { get; set; }

        public CloudStorageTabData()
        {
        }

        /// <summary>
        /// Each CloudStorageInfo is rebuilt from its five values, so editing the copy leaves the
        /// source's items intact; the source's StorageList must be non-null.
        /// </summary>
        public CloudStorageTabData(CloudStorageTabData data)
        {
            StorageList = new CloudStorageInfo[data.StorageList.Length];
            for (int i = 0; i < StorageList.Length; i++)
            {
                CloudStorageInfo info = data.StorageList[i];
                StorageList[i] = new CloudStorageInfo(info.Id, info.Name, info.IsSelected, info.UploadSpeed, info.DownloadSpeed);
            }
            // CurrentStorage is cloned separately, so in the copy it is a different object from
            // the matching list entry.
            if (data.CurrentStorage != null)
            {
                CurrentStorage = new CloudStorageInfo(data.CurrentStorage.Id, data.CurrentStorage.Name, data.CurrentStorage.IsSelected,
                                                      data.CurrentStorage.UploadSpeed, data.CurrentStorage.DownloadSpeed);
            }
            SpeedTestWrapper = data.SpeedTestWrapper;
        }

        /// <summary>
        /// The array is kept by reference and CurrentStorage is set to its first selected item; if
        /// no item is selected, CurrentStorage keeps its previous value.
        /// </summary>
        internal void SetData(CloudStorageInfo[] storageList)
        {
            if (storageList == null)
            {
                return;
            }
            this.StorageList = storageList;
            foreach (var item in StorageList)
            {
                if (item.IsSelected)
                {
                    CurrentStorage = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Compares only the Id: two nulls are equal, and a single null is unequal. Ids 3 and 3
        /// with different speeds count as equal.
        /// </summary>
        internal bool IsCurrentStorageEquals(CloudStorageTabData data)
        {
            if (data.CurrentStorage == null)
            {
                if (this.CurrentStorage == null)
                {
                    return true;
                }
                return false;
            }

            return this.CurrentStorage != null && this.CurrentStorage.Id == data.CurrentStorage.Id;
        }
    }
}
