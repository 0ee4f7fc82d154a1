/*
 * Handles the Notifications page, which covers summary reports sent on success and error
 * notifications, each with its own recipients. Validation runs its checks in a fixed order and
 * stops at the first failure, switching to this tab and showing a message. Loading fetches the
 * notification settings and the time zone offset through the query executor, fills the shared data
 * object and stores a copy in PrevData. Saving converts both the current data and that copy to
 * TransNotificationSettings and applies the current one only when they differ. Service errors come
 * back with prefix 201 on load and 200 on save.
 */
using System;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    class NotificationsTabModel : BaseOptionsTabModel
    {
        private readonly NotificationsTabData _Data;
        private readonly OptionsNotificationsTab _Tab;

        private AgentOptionTab _TabKey = AgentOptionTab.Notifications;

        public override string Title
        {
            get { return "Notifications"; }
        }

        public NotificationsTabModel(OptionsFormModel model, NotificationsTabData data, OptionsNotificationsTab tab)
            : base(model, tab)
        {
            this._Tab = tab;
            this._Data = data;
        }

        protected override bool ValidateTabBody(OptionsFormData prevData)
        {
            // E-mail settings are required when either kind of notification is on, and they are
            // not checked when both are off.
            if (_Data.SendOnSuccess || _Data.SendOnError)
            {
                if (_Data.EmailSettings == null)
                {
                    Model.GotoTab(_TabKey);
                    MsgBox.ShowInformation(Content, "Please configure e-mail settings.");
                    return false;
                }
            }
            if (_Data.SendOnSuccess)
            {
                // The view decides whether summary reports can be sent; any non-empty text it
                // returns is shown unchanged and blocks saving.
                string res = _Tab.CanSendSummaryReports();
                if (!string.IsNullOrEmpty(res))
                {
                    Model.GotoTab(_TabKey);
                    MsgBox.ShowInformation(Content, res);
                    return false;
                }

                // Recipients are required only when default addresses are off:
                // OnSuccessUseDefaultEmails false with an empty list fails, while true with an
                // empty list passes.
                if (!_Data.OnSuccessUseDefaultEmails &&
                    string.IsNullOrEmpty(_Data.OnSuccessSpecifiedEmailList))
                {
                    Model.GotoTab(_TabKey);
                    MsgBox.ShowInformation(Content, "Please specify recipients for Backup Summary reports");
                    return false;
                }
                // A non-empty list is validated even when default addresses are used, so a bad
                // entry blocks saving in both modes; the validator's empty result means the list
                // is valid.
                if (!string.IsNullOrEmpty(_Data.OnSuccessSpecifiedEmailList))
                {
                    string newEmailCheck = EmailValidator.ValidateMultiEmails(_Data.OnSuccessSpecifiedEmailList);
                    if (!string.IsNullOrEmpty(newEmailCheck))
                    {
                        Model.GotoTab(_TabKey);
                        MsgBox.ShowInformation(Content, "Please specify a valid email address for receiving summary reports.");
                        return false;
                    }
                }
                // A weekday value of zero is taken to mean no weekday is selected.
                if (_Data.DaysOfWeek == 0)
                {
                    Model.GotoTab(_TabKey);
                    MsgBox.ShowInformation(Content, "Please specify a weekday when you want to send summary reports.");
                    return false;
                }
            }
            if (_Data.SendOnError)
            {
                // Same recipient rule as for summary reports, applied to the error notification
                // list.
                if (!_Data.OnErrorUseDefaultEmails &&
                    string.IsNullOrEmpty(_Data.OnErrorSpecifiedEmailList))
                {
                    Model.GotoTab(_TabKey);
                    MsgBox.ShowInformation(Content, "Please specify recipients for Error notifications.");
                    return false;
                }
                if (!string.IsNullOrEmpty(_Data.OnErrorSpecifiedEmailList))
                {
                    if (!_Data.OnErrorUseDefaultEmails &&
                        string.IsNullOrEmpty(_Data.OnErrorSpecifiedEmailList))
                    {
                        Model.GotoTab(_TabKey);
                        MsgBox.ShowInformation(Content, "Please specify recipients for Error notifications.");
                        return false;
                    }

                    string newEmailCheck = EmailValidator.ValidateMultiEmails(_Data.OnErrorSpecifiedEmailList);
                    if (!string.IsNullOrEmpty(newEmailCheck))
                    {
                        Model.GotoTab(_TabKey);
                        MsgBox.ShowInformation(Content, "Please specify a valid email address for receiving error notifications.");
                        return false;
                    }
                }
            }

            return true;
        }

        protected override string LoadSettingsBody()
        {
            IServiceManager_10 qe = Model.GetQueryExecutor();

            ServiceQueryResult<TransNotificationSettings> res = qe.GetNotificationSettings();
            if (!String.IsNullOrEmpty(res.Error))
                return "Error 201:\r\n" + res.Error;

            // SetData ignores a null Value, which leaves the defaults in place.
            _Data.SetData(res.Value);

            ServiceQueryResult<long> resOfs = qe.GetTimeZoneOffset();
            // The offset is kept for the page but is not part of GetSettings, so it never affects
            // the change check in SaveSettingsBody.
            _Data.AgentTimezoneOffset = resOfs.Value;

            Model.PrevData.NotificationsTab = new NotificationsTabData(_Data);
            return string.Empty;
        }

        protected override string SaveSettingsBody(OptionsFormData prevData)
        {
            IServiceManager_10 qe = Model.GetQueryExecutor();

            TransNotificationSettings pn = _Data.GetSettings();
            // The comparison uses the converted settings, so the schedule is compared in its XML
            // form and fields that GetSettings does not export are ignored.
            TransNotificationSettings cn = prevData.NotificationsTab.GetSettings();
            if (!pn.IsEqualsTo(cn))
            {
                // GetSettings builds a fresh object here, with the same values as pn.
                ServiceQueryResult res = qe.ApplyNotificationSettings(_Data.GetSettings());
                if (!String.IsNullOrEmpty(res.Error))
                    return "Error 200:\r\n" + res.Error;
            }

            return string.Empty;
        }
    }
}
