/*
 * Base for a wizard's login page. Validate demands a non-empty login and password from the wizard
 * data. ExecuteAction checks them either by a direct connection test or through the selected
 * agent's query executor. Any error text from that check is shown to the user and stops the page.
 */
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.Ums.UmsLight;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.SharedLocalBLL.UmsLight;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.GuiTool.Wizards._Common.Models
{
    abstract class BaseLoginPageModel : WizardPageBaseModel
    {
        /// <summary>
        /// Credentials and the selected agent are read from this object, not from the page's
        /// control.
        /// </summary>
        protected readonly BaseDownloadRestoreWizardData _Data;



        #region Getters
        public override string Title
        {
            get
            {
                return "Login";
            }
        }

        public override string Description
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        public BaseLoginPageModel(BaseDownloadRestoreWizardData data, UserControl content) : base(content)
        {
            _Data = data;
        }
        #region Commands

        public override bool Validate(IWizardInformer informer)
        {
            // Login is checked before password, so when both are empty only the login message is
            // shown.
            if (string.IsNullOrEmpty(_Data.UmsCredentials_Login))
            {
                informer.ShowInformation("Please specify login.");
                return false;
            }

            if (string.IsNullOrEmpty(_Data.UmsCredentials_Password))
            {
                informer.ShowInformation("Please specify password.");
                return false;
            }

            return true;
        }


        #region Lock action
        public override bool HasAction
        {
            get
            {
                return true;
            }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            ServiceQueryResult result;

            // The direct test is used when there is no agent or the agent cannot execute queries;
            // otherwise the credentials are passed to the agent.
            if (_Data.SelectedAgent == null || !_Data.SelectedAgent.CanExecuteQueries())
            {
                UmsConnectionSettings connectionSettings = TaskManagerEnvGui.GetUmsConnectionSettings(_Data.UmsCredentials_Login, _Data.UmsCredentials_Password);
                result = AuthServiceAdapter.TestUmsConnection(new ErrorManager(), connectionSettings);
            }
            else
            {
                var queryExecutor = _Data.GetQueryExecutor();
                result = queryExecutor.SetUmsLoginAndPassword(
                                                _Data.UmsCredentials_Login,
                                                _Data.UmsCredentials_Password);
            }

            // A null or empty Error means success; any other text is shown as an error and the
            // method returns false.
            if(!string.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return false;
            }
            
            return true;
        }
        #endregion
        #endregion
    }
}
