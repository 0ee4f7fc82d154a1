/*
 * Shows and stores the file backup switch for one agent host, and shows a banner when the agent's
 * plan does not allow backup folders. UpdateView captures the tab data, environment, agent,
 * advanced tab data and model on its first call, then sets the banner, checkbox and label on every
 * call. Toggling the checkbox goes through ChangeEnableFileBackup, which reads the region chosen
 * on the Cloud Storage tab from the same model. The banner's buttons either hide unsupported
 * features through the advanced tab data or open the customer portal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Pages
{
    partial class FileBackupTab
    {
        /// <summary>
        /// _Data and the fields below are set on the first UpdateView call, and a null _Data is
        /// what marks that first call.
        /// </summary>
        FileBackupTabData _Data;
        AppEnvironment Env;
        AgentWrapper Agent;
        AdvancedTabData _AdvData;
        OptionsFormModel _Model;

        public FileBackupTab()
        {
            InitializeComponent();

            this.labelDescription.Text = "The File Backup feature is intended to backup rarely changing files, such as web sites, config files, document and image libraries etc.\r\n\r\nThis feature is not intended to backup constantly changing files, such as database files or mail databases.\r\n";
            // The banner stays hidden until UpdateView checks whether the plan supports the
            // feature.
            this.panelInformer.Visible = false;
        }

        void LinkHandlers()
        {
            banner.Action += (s, e) => ExecuteAction(e);
            checkEnableFileBackup.CheckedChanged += (s, e) => ChangeEnableFileBackup();
        }

        private void ExecuteAction(BannerEventArgs e)
        {
            if (e.Action == BannerAction.Dismiss)
            {
                DialogResult result = MsgBox.ShowYesNo(this, "Do you want to hide all features that are not supported in your plan?", 1);
                if (result == DialogResult.No)
                    return;
                MsgBox.ShowInformation(this, 
                    "All unsupported features are hidden now. You can enable displaying of these features on the Advanced tab of the Options window.");
                this.panelInformer.Visible = false;
                // Stored in the advanced tab data so later UpdateView calls keep the banner hidden
                // as well.
                _AdvData.DisableAD = true;
            }
            else if (e.Action == BannerAction.Login)
            {
                // A paid plan is sent to upgrade and any other plan to purchase, matching the
                // button text set in UpdateView.
                LoginToCustomerPortal_Action action = Agent.Features.Info.IsPaid ?
                    LoginToCustomerPortal_Action.Upgrade : LoginToCustomerPortal_Action.Purchase;
                Env.LoginToCustomerPortal(action);
            }
            else
                throw new NotImplementedException();
        }

        void ChangeEnableFileBackup()
        {
            CloudStorageInfo currentStorage = _Model.Data.CloudStorageTab.CurrentStorage;
            // When file backup is enabled with no storage region, the user is asked to choose one.
            // No clears the checkbox again, so _Data.EnableFileBackup stays off.
            // Yes switches to the Cloud Storage tab and still stores the flag.
            if (this.checkEnableFileBackup.Checked && currentStorage == null)
            {
                DialogResult result = MsgBox.ShowYesNo(this, "SQL Cloud Backup offers storage servers in different regions. Choosing of the nearest storage region allows achieving fastest upload and downloading speed. Do you want to choose a storage region now?", 0);
                if (result == DialogResult.No)
                {
                    // Clearing the box raises CheckedChanged again, and that nested call skips the
                    // prompt and writes false to _Data.
                    this.checkEnableFileBackup.Checked = false;
                    return;
                }
                _Model.GotoTab(AgentOptionTab.CloudStorage);
            }
            _Data.EnableFileBackup = this.checkEnableFileBackup.Checked;
        }

        #region IOptionsTabView Members

        public void UpdateView(OptionsFormData data)
        {
            bool init = false;
            if (_Data == null)
            {
                _Data = data.FileBackupTab;
                Env = data.Model.Env;
                Agent = data.Model.Agent;
                _AdvData = data.AdvancedTab;
                _Model = data.Model;
                init = true;
            }

            bool supported = Agent.Features.CanDo(QuotaCanDo.FileBackupFolder);
            // The banner shows only when the feature is unsupported and has not been dismissed.
            panelInformer.Visible = !supported && !_AdvData.DisableAD;
            checkEnableFileBackup.Enabled = supported;
            // On an unsupported plan the box shows cleared and disabled, whatever _Data holds.
            checkEnableFileBackup.Checked = _Data.EnableFileBackup && supported;

            List<BannerButton> buttons = new List<BannerButton>();
            // The buttons and banner are rebuilt on every call, so their text follows the current
            // IsPaid value.
            buttons.Add(new BannerButton() { Text = this.Agent.Features.Info.IsPaid ? "Upgrade" : "Purchase", Action = BannerAction.Login });
            buttons.Add(new BannerButton() { Text = "Dismiss", Action = BannerAction.Dismiss });

            banner.Init(new DashboardBanner(
                "The File Backup feature is not available in your plan. Do you want to upgrade your subscription?",
                BannerSeverity.Warning, buttons));

            // Names the agent's host and makes F the access key.
            checkEnableFileBackup.Text = string.Format("Enable &File Backup on {0}", _Model.Agent.Host);

            // Handlers are linked after the first state is set, so the initial Checked assignment
            // does not run ChangeEnableFileBackup.
            if (init)
                LinkHandlers();
        }

        #endregion
    }
}
