/*
 * Validates, loads and saves the agent's login and password for the Authentication page. Loading
 * reads both values from the option store and stores a copy of them in PrevData. Validation
 * requires both values unless both are empty and unchanged from that copy. Saving happens only
 * when the credentials changed, and the new pair is first tested with ValidateUmsConnection; if
 * that test reports an error, it is returned and nothing is written.
 */
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    class AuthTabModel : BaseOptionsTabModel
    {
        private readonly AuthTabData _Data;
        private readonly AuthTab _Tab;
        /// <summary>
        /// Key passed to Model.GotoTab when validation fails, so this page is brought to the front
        /// before the message is shown.
        /// </summary>
        private AgentOptionTab _TabKey = AgentOptionTab.Authentication;
        public override string Title
        {
            get { return "Authentication"; }
        }
        public AuthTabModel(OptionsFormModel model, AuthTabData data, AuthTab tab) : base(model, tab)
        {
            this._Tab = tab;
            this._Data = data;
        }

        protected override bool ValidateTabBody(OptionsFormData prevData)
        {
            // Empty credentials pass only when they were already empty at load time; clearing a
            // stored login and password fails the unchanged test and reaches the login check
            // below.
            if (string.IsNullOrEmpty(_Data.Login) && string.IsNullOrEmpty(_Data.Password) && _Data.IsEquals(prevData.AuthTab))
            {//выйти без авторизации
                return true;
            }
            // Login is checked before password, so when both are empty only the login message
            // appears.
            if (string.IsNullOrEmpty(_Data.Login))
            {
                Model.GotoTab(_TabKey);
                MsgBox.ShowInformation(Content, "Login cannot be empty.");
                return false;
            }
            if (string.IsNullOrEmpty(_Data.Password))
            {
                Model.GotoTab(_TabKey);
                MsgBox.ShowInformation(Content, "Password cannot be empty.");
                return false;
            }

            return true;
        }

        protected override string LoadSettingsBody()
        {
            SdfSession sdf = new SdfSession(Model.GetQueryExecutor());
            _Data.Login = sdf.GetOption(SdfOption.Login);
            _Data.Password = sdf.GetOption(SdfOption.Pass);
            if (sdf.WasErrors)
            {
                return sdf.ErrorMessage;
            }
            Model.PrevData.AuthTab = new AuthTabData(_Data);
            return string.Empty;
        }

        protected override string SaveSettingsBody(OptionsFormData prevData)
        {
            if (!_Data.IsEquals(prevData.AuthTab))
            {
                IServiceManager_10 qe = Model.GetQueryExecutor();
                SdfSession sdf = new SdfSession(qe);
                // The new pair is tested before anything is written, so a pair that fails the test
                // never replaces the stored one.
                ServiceQueryResult<bool> status = qe.ValidateUmsConnection(_Data.Login, _Data.Password);
                if (!string.IsNullOrEmpty(status.Error))
                {
                    return status.Error;
                }
                // Errors from both writes collect in the session and are checked together
                // afterwards.
                sdf.SetOption(SdfOption.Login, _Data.Login);
                sdf.SetOption(SdfOption.Pass, _Data.Password);
                if (sdf.WasErrors)
                {
                    return sdf.ErrorMessage;
                }
            }
            return string.Empty;
        }
    }
}
