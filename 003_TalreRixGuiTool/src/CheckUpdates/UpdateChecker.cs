/*
 * Decides when to look for a newer application version, runs the check and keeps its timing state
 * under the current user's registry key. Construction reads the last-run version marker and picks
 * the product id sent to the server. ReadOptions then works out from the stored check date and
 * CheckFrequency whether a check is due, and NeedCheckUpdates may ask the user before one runs.
 * DoIt runs the check through AllItemsUpdatesChecker, which is handed this instance, and saves the
 * new check date. CheckForVersion asks the server directly or through an active agent and, on
 * success, records the running major.minor version.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using UmsForAgent;
using System.Net;
using Microsoft.Win32;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Ums;
using TalreRix.SharedLocalBLL.UmsLight;
using TalreRix.SharedLocalBLL.Ums.UmsLight;

namespace TalreRix.GuiTool.CheckUpdates
{
    public class UpdateChecker : IUpdatesChecker
    {
        /// <summary>
        /// Registry value written by UpdateLastUsedVersionInRegistry and read at construction to
        /// choose ProductId.
        /// </summary>
        const string S_LAST_USED_VERSION_REGKEY = "MCLastExecutedVersion";
        #region properties

        public bool NeedUpdate { get; private set; }
        public EUpdateCheckType CheckType { get; private set; }
        public DateTime LastCheckDate { get; private set; }
        public string Password { get; private set; }
        public string Summary { get; private set; }

        public NewVersionInfo VersionInfo { get; private set; }
        public readonly AllItemsUpdatesChecker ResultInterpreter;

        #endregion
        #region private
        Version GetLastUsedVersion()
        {
            var result = new Version(AppInfo.Version);
            result = new Version(result.Major, result.Minor);
            return result;
        }
        private bool _FirstLaunch = false;
        private string _Server_LastCheckDate = null;
        private ECheckUpdateFrequency CheckFrequency;
        private bool _NeedToCheck = false;
        private bool _NeedUpdateVersionInRegistry;
        #endregion

        private readonly string ServiceUrl;
        private readonly Guid ComponentId;
        #region ctor

        public UpdateChecker(ECheckUpdateFrequency checkFrequency, string serviceUrl, Guid componentId)
            : this(checkFrequency, EUpdateCheckType.SilentCheck, serviceUrl, componentId)
        {}

        /// <summary>
        /// Base id sent with direct server checks; SetProductId sets bit 0 when the stored version
        /// is missing, unparsable or older, giving 17.
        /// </summary>
        private int ProductId = 16;

        /// <summary>
        /// Reads the registry during construction through SetProductId, so ProductId is fixed
        /// before any check runs.
        /// </summary>
        public UpdateChecker(ECheckUpdateFrequency checkFrequency, EUpdateCheckType checkType, string serviceUrl, Guid componentId)
        {
            LastCheckDate = DateTime.MinValue;
            CheckType = checkType;
            CheckFrequency = checkFrequency;
            ServiceUrl = serviceUrl;
            ComponentId = componentId;
            ResultInterpreter = new AllItemsUpdatesChecker(this);
            SetProductId();
        }
        #endregion

        private void SetProductId()
        {
            // Reset before reading, so the flag is true only when this read finds an absent or
            // outdated value.
            _NeedUpdateVersionInRegistry = false;
            using (var rk = RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                var version = RegistryWorker.Instance.GetStringValue(rk, S_LAST_USED_VERSION_REGKEY, string.Empty);
                if (ValidateUpgradeVersion(version))
                {
                    ProductId |= 1;

                    _NeedUpdateVersionInRegistry = true;
                }
            }
        }

        /// <summary>
        /// Empty input, unparsable input and stored versions below the running major.minor all
        /// count as outdated. Version needs at least two parts, so "3" throws and lands in the
        /// catch. With the app at 3.5.x, stored "3.4" gives true and stored "3.5" gives false.
        /// </summary>
        bool ValidateUpgradeVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return true;
            try
            {
                var currentVer = new Version(version);
                var lastUsedVersion = GetLastUsedVersion();
                return currentVer < lastUsedVersion;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Writes only when construction found an outdated value. It stores "Major.Minor", for
        /// example "3.5", which then compares equal on the next construction, so that instance
        /// sends ProductId 16.
        /// </summary>
        void UpdateLastUsedVersionInRegistry()
        {
            if (!_NeedUpdateVersionInRegistry)
                return;
            using (var rk = RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                var lastUsedVersion = GetLastUsedVersion();
                var version = string.Format("{0}.{1}", lastUsedVersion.Major, lastUsedVersion.Minor);
                RegistryWorker.Instance.SetValue(rk, S_LAST_USED_VERSION_REGKEY, version);
            }
        }

        private bool needUpdate(string nowVersion, string offeredVersion)
        {
            Version curVersion = new Version(nowVersion);
            Version maxVersion = new Version(offeredVersion);
            return (maxVersion.CompareTo(curVersion) > 0);
        }

        /// <summary>
        /// Reloads the registry state before asking AllItemsUpdatesChecker; any non-empty summary
        /// counts as an update being needed. LastCheckDate is set after ReadOptions, so the
        /// SaveOptions call in DoIt stores this run's time rather than the old one.
        /// </summary>
        private void CheckUpdate()
        {
            ReadOptions();

            ResultInterpreter.CheckUpdates();

            Summary = ResultInterpreter.GetSummary();
            NeedUpdate = Summary.Length > 0;
            LastCheckDate = DateTime.Now;
        }

        public CheckUpdateResponse CheckForVersion(AgentWrapper agent, string version)
        {
            CheckUpdateResponse updateResponse;
            // The server is called directly when there is no agent, when it is not Active, or when
            // it has no query executor; otherwise the agent performs the check.
            if (agent == null || agent.Status != AgentStatus.Active || agent.QueryExecutor == null)
            {
                var srvFactory = new ServiceFactory();
                // Only the service URL and component id are filled; the other three credential
                // fields are empty.
                var creds = UmsConnectionSettings.Create(ServiceUrl, ComponentId, string.Empty,
                                                         string.Empty, string.Empty);
                var server = srvFactory.CreateAuthServiceAdapter(creds);

                // important - we are not in agent
                var checkUpdatesAgentInfo = new CheckUpdatesAgentInfo
                                                {
                                                    ActiveSchedulesCount = -1,
                                                    SchedulesCount = -1,
                                                    Version = version
                                                };

                updateResponse = server.CheckUpdates(ComponentId, ProductId, checkUpdatesAgentInfo);
            }
            else
            {
                var result = agent.QueryExecutor.CheckUpdates();
                updateResponse = result.Value;
            }

            // A null response is turned into Fail, so both cases throw the WebException below.
            if (updateResponse == null)
            {
                updateResponse = new CheckUpdateResponse { Type = ResultType.Fail };
            }

            if (updateResponse.Type == ResultType.Fail)
            {
                // Cleared before throwing, so callers do not see version info left over from an
                // earlier successful call.
                VersionInfo = null;
                throw new WebException(UmsResultManager.GetShortErrorMessage(updateResponse.FailReason));
            }

            VersionInfo = updateResponse.VersionInfo;

            // Runs only after a successful response; a failed check leaves the marker unchanged,
            // so the next construction again sends ProductId 17.
            UpdateLastUsedVersionInRegistry();

            return updateResponse;
        }

        #region read - save options
        private void ReadOptions()
        {
            using (RegistryKey rk = RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                string lastCheckDateStr = RegistryWorker.Instance.GetStringValue(rk, @"LastCheckDate", string.Empty);
                DateTime lastCheckDate;
                // An empty or unparsable date, or one more than a day in the future, becomes
                // MinValue, which makes a check due.
                if (lastCheckDateStr.Length == 0)
                    LastCheckDate = DateTime.MinValue;
                else
                    if (DateTime.TryParse(lastCheckDateStr, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out lastCheckDate))
                    {
                        DateTime now = DateTime.Now;
                        // TimeSpan.Days truncates toward zero, so a stored date less than a full
                        // day ahead gives 0 and is kept.
                        if (now.Subtract(lastCheckDate).Days < 0)
                            LastCheckDate = DateTime.MinValue;
                        else
                            LastCheckDate = lastCheckDate;
                    }
                    else
                        LastCheckDate = DateTime.MinValue;

                TimeSpan ts = DateTime.Now.Subtract(LastCheckDate);
                // OnStart always checks; other frequencies are compared as whole elapsed days.
                // With a value of 7 and a last check 6 days 20 hours ago, Days is 6, so no check
                // runs. MinValue yields a huge Days, so a check is always due.
                if (CheckFrequency == ECheckUpdateFrequency.OnStart)
                    _NeedToCheck = true;
                else
                    _NeedToCheck = ts.Days >= (int)CheckFrequency;

                _Server_LastCheckDate = RegistryWorker.Instance.GetStringValue(rk, @"Server_LastCheckDate", string.Empty);
                _FirstLaunch = string.IsNullOrEmpty(_Server_LastCheckDate);
            }
        }

        /// <summary>
        /// LastCheckDate is written in the invariant format that ReadOptions parses, so it
        /// round-trips. Server_LastCheckDate is written back as it was read, which requires
        /// ReadOptions to have filled the field first; both callers' paths do this.
        /// </summary>
        private void SaveOptions()
        {
            using (RegistryKey rk = RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                rk.SetValue(@"LastCheckDate", LastCheckDate.ToString(DateTimeFormatInfo.InvariantInfo));
                rk.SetValue(@"Server_LastCheckDate", _Server_LastCheckDate);
            }
        }
        #endregion
        #region IAppUpdatesChecker Members

        /// <summary>
        /// Force makes the check run whatever the schedule says. Without force, the method relies
        /// on _NeedToCheck from an earlier ReadOptions, normally through NeedCheckUpdates. That
        /// flag starts false, so DoIt(false) on a fresh instance does nothing.
        /// </summary>
        public void DoIt(bool force)
        {
            if (force)
            {
                _NeedToCheck = true;
                CheckType = EUpdateCheckType.SilentCheck;
            }
            if (!_NeedToCheck)
                return;
            CheckUpdate();
            SaveOptions();
        }

        /// <summary>
        /// Проверяет нуждается ли в проверке версия. При необходимости спрашивает пользователя разрешения сделать проверку.
        /// </summary>
        /// <returns>True - если пользователь разрешил проверку, или если установки приложения её разрешают.</returns>
        public bool NeedCheckUpdates()
        {
            ReadOptions();
            if (!_NeedToCheck)
                return false;
            // AskBeforeCheck defers to the user, NoCheck refuses, and every other type, such as
            // SilentCheck, proceeds.
            switch (CheckType)
            {
                case EUpdateCheckType.AskBeforeCheck:
                    return AskForChecking();
                case EUpdateCheckType.NoCheck:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Спрашивает у пользователя разрешение на проверку обновлений.
        /// </summary>
        /// <returns>True - если пользователь разрешил</returns>
        private bool AskForChecking()
        {
            bool checkBoxChecked;
            DialogResult dr = MsgBox.Show(null, string.Format(@"The availability of new version of {0} will be tested now. Continue?", AppInfo.Name),
                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning, out checkBoxChecked);
            // Ticking the box switches this instance to SilentCheck, so later NeedCheckUpdates
            // calls skip the prompt. SaveOptions stores only the dates.
            if (checkBoxChecked)
            {
                CheckType = EUpdateCheckType.SilentCheck;
                SaveOptions();
            }
            // The answer depends only on the Yes button; the checkbox does not change it.
            return (dr == DialogResult.Yes);
        }
        #endregion

        #region base64
        static string base64Decode(string psInput)
        {
            try
            {
                UTF8Encoding Encoder = new UTF8Encoding();
                Decoder Decoder = Encoder.GetDecoder();

                Byte[] lBytes = Convert.FromBase64String(psInput);
                Int32 lCharCount = Decoder.GetCharCount(lBytes, 0, lBytes.Length);
                Char[] lChars = new Char[lCharCount];

                Decoder.GetChars(lBytes, 0, lBytes.Length, lChars, 0);

                string lsHasil = new String(lChars);

                return lsHasil;
            }
            catch
            {
                return psInput;
            }
        }
        #endregion
    }
}
