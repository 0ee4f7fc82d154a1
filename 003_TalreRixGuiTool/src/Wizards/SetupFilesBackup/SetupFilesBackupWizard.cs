/*
 * Shared state for the file backup settings dialog, plus the wizard model that registers its
 * single MainModel page. The data object starts with a one-hour rescan period. LoadData replaces
 * it with the server's existing task when the agent is active. MainView and MainModel both read
 * and write this same instance.
 */
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.SetupFilesBackup.Models;
using TalreRix.GuiTool.Wizards.SetupFilesBackup.Views;

namespace TalreRix.GuiTool.Wizards.SetupFilesBackup
{
    class SetupFilesBackupWizardData
    {
        public readonly AppEnvironment Environment;
        public readonly SqlServerItem Server;
        private readonly AgentWrapper _Agent;

        /// <summary>
        /// Set only when LoadData finds an existing task. MainModel uses it to allow an empty
        /// selection, treated as disabling the job.
        /// </summary>
        public bool TaskWasCreatedEarly;
        public CloudStorageInfo Storage;
        public FileSetTask TaskDetails;
        /// <summary>
        /// Text of the rescan interval that MainModel.Validate parses into
        /// TaskDetails.RescanPeriod.
        /// </summary>
        public string RescanPeriodString;
        public string PassphraseConfirm;

        public SetupFilesBackupWizardData(AppEnvironment environment, SqlServerItem sqlServer)
        {   
            this.Environment = environment;
            this.Server = sqlServer;
            this._Agent = sqlServer.Agent;

            // Defaults for a new task, kept whenever LoadData finds no agent or no existing task.
            this.TaskDetails = new FileSetTask
                {
                    RescanPeriod = 1,
                    RescanPeriodType = PeriodType.Hour,
                };
        }

        public string LoadData()
        {
            // An inactive or missing agent is not reported as an error. The empty string lets the
            // page load with the defaults.
            if (_Agent == null || _Agent.Status != AgentStatus.Active || _Agent.QueryExecutor == null)
            {
                return string.Empty;
            }

            var result = _Agent.QueryExecutor.GetFilesBackupTask();
            if (!string.IsNullOrEmpty(result.Error))
            {
                return result.Error;
            }

            if (result.Value != null)
            {
                if (result.Value.Task != null)
                {
                    this.TaskWasCreatedEarly = true;
                    this.TaskDetails = result.Value.Task;
                }

                // Storage is taken from the result even when it holds no task, and may be null.
                this.Storage = result.Value.Storage;
            }

            return string.Empty;
        }

        public ServiceQueryExecutor GetQueryExecutor()
        {
            // Unlike LoadData, this also requires CanExecuteQueries. A null result makes MainModel
            // skip saving.
            if (this._Agent == null || _Agent.Status != AgentStatus.Active || !_Agent.CanExecuteQueries())
            {
                return null;
            }

            return this._Agent.QueryExecutor;
        }
    }

    class SetupFilesBackupWizardModel : WizardModelBase
    {
        private readonly SetupFilesBackupWizardData _Data;

        public SetupFilesBackupWizardModel(SetupFilesBackupWizardData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            // Clearing first keeps repeated calls from duplicating the single page registered
            // under its key.
            Pages.Clear();
            var mainPage = new MainModel(_Data, new MainView(_Data));
            Pages.Add(mainPage.Key, mainPage);
        }
    }
}
