/*
 * Lets the user pick uploaded cloud databases to download and restore, keeping the choice in the
 * shared ScheduleRestoreWizardData. Load gets the SQL servers that have uploads, but only when the
 * shared data has none yet. It then rebuilds the selection from the database ids saved in the task
 * parameters and refreshes the view on its GUI thread. Check events from the view add or remove
 * entries in SelectedDatabases. Validate needs a selection and a passphrase, and asks for
 * confirmation when another schedule already restores a chosen database. ExecuteAction checks the
 * passphrase with the agent and writes the selection back into the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Wizard;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
    internal class SourceTypeCloudModel : WizardPageBaseModel
    {
        private readonly SelectCloudDbsView _Content;
        private ScheduleRestoreWizardData _Data;
        protected IUmsRevBrowser UploadedRevBrowser;

        public override string Title
        {
            get { return "Cloud Databases"; }
        }

        public override string Description
        {
            get { return "Check the databases that you want to download and restore."; }
        }

        public override int Key
        {
            get { return WizardPage.SourceTypeSqlCloud.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return WizardPage.RevisionSourceType.GetHashCode(); }
        }

        public override int NextPageKey
        {
            get { return WizardPage.TargetSqlServer.GetHashCode(); }
        }

        public SourceTypeCloudModel(ScheduleRestoreWizardData data, SelectCloudDbsView content)
            : base(content)
        {
            _Content = content;
            _Data = data;
            content.DbCheckStateWasChanged += content_DbCheckStateWasChanged;
        }

        /// <summary>
        /// SelectedDatabases is keyed by DatabaseId. A repeated check of an id already present
        /// keeps the existing entry, so its IsCurrentAgent flag survives. Unchecking an absent id
        /// does nothing, because Dictionary.Remove then just returns false.
        /// </summary>
        void content_DbCheckStateWasChanged(object sender, Args<DbCheckState> e)
        {
            var item = e.Value;
            if (item.IsSelected)
            {
                if (!_Data.SelectedDatabases.ContainsKey(item.DatabaseId))
                {
                    var checkedCloudDb = new CheckedCloudDb(item);
                    _Data.SelectedDatabases.Add(item.DatabaseId, checkedCloudDb);
                }
            }
            else
                _Data.SelectedDatabases.Remove(item.DatabaseId);
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            // Caching the server list in the shared data means revisiting the page skips the
            // query. On error the method returns before base.Load and before the view is
            // refreshed.
            if (_Data.Uploads_SqlServers == null)
            {
                UploadedRevBrowser = _Data.CreateRevBrowser();
                ServiceQueryResult<UmsSqlServerInfo[]> r = UploadedRevBrowser.GetAvailableSqlServers();
                if (String.IsNullOrEmpty(r.Error))
                    _Data.Uploads_SqlServers = r.Value;
                else
                {
                    informer.ShowError(r.Error);
                    return;
                }
            }

            // A fresh dictionary is built on every load from the ids stored in Parameters. Checks
            // that ExecuteAction has not yet written back are therefore dropped.
            _Data.SelectedDatabases = new Dictionary<int, CheckedCloudDb>();

            // Each database is marked as belonging to the current agent when its server's AgentId
            // equals this id.
            Guid agentId = _Data.SqlServerActor.Agent.Features.AgentId;

            // Both saved id lists are merged into one set, because the selection is rebuilt
            // regardless of which agent owns each database.
            var ids = new HashSet<int>(_Data.Parameters.CurrentAgentCloudDatabaseIds.Union(_Data.Parameters.AnotherAgentsCloudDatabaseIds));
            foreach (var i in _Data.Uploads_SqlServers)
                foreach (var j in i.Databases)
                {
                    if (ids.Contains(j.Id))
                        _Data.SelectedDatabases.Add(
                            j.Id,
                            new CheckedCloudDb
                                {
                                    DatabaseId = j.Id,
                                    DatabaseName = j.DatabaseName,
                                    IsCurrentAgent = i.AgentId == agentId,
                                    SqlServerName = i.DisplayName,
                                });
                }

            // The view update and base.Load are run through ThreadGuiWorker on the thread of
            // Content.ParentForm, so the controls are touched from their owning thread.
            ThreadGuiWorker.Invoke(Content.ParentForm, delegate
                                                           {
                                                               _Content.UpdateView();
                                                               base.Load(informer);
                                                           });
        }

        public override bool Validate(IWizardInformer informer)
        {
            if (_Data.SelectedDatabases.Count == 0)
            {
                informer.ShowInformation("Please check at least one database.");
                return false;
            }

            if (String.IsNullOrEmpty(_Data.Parameters.Passphrase))
            {
                informer.ShowInformation("Please specify a passphrase.");
                return false;
            }

            // This collects the selected databases that some other scheduled restore task also
            // covers. The task being edited, matched by the same Id, is skipped so it does not
            // conflict with itself.
            var source = new HashSet<CheckedCloudDb>();

            if (_Data.SqlServerActor.ScheduledRestoringTasks != null)
                foreach (ScheduledRestoreTaskWithDetails t in _Data.SqlServerActor.ScheduledRestoringTasks)
                {
                    if(t.Task.Id==_Data.Parameters.Id)
                        continue;

                    foreach (var dbId in t.Task.GetAllCloudDatabaseIds())
                        if (_Data.SelectedDatabases.ContainsKey(dbId))
                        {
                            var cloudDb = _Data.SelectedDatabases[dbId];
                            if(!source.Contains(cloudDb))
                                source.Add(cloudDb);
                        }
                }

            if (source.Count > 0)
            {
                string bufferCloudDbNames;

                // Example: with up to three conflicts, all sorted names are listed. With five,
                // only the first two sorted names appear, followed by " and 3 another databases".
                if (source.Count <= 3)
                    bufferCloudDbNames = String.Join(", ", source.Select(x=>x.FullName).OrderBy(x=>x).ToArray());
                else
                {
                    const int compactCount = 2;
                    bufferCloudDbNames = String.Join(", ", source.Select(x => x.FullName).OrderBy(x => x).Take(compactCount).ToArray());
                    bufferCloudDbNames += String.Format(" and {0} another databases", source.Count - compactCount);
                }

                // The wording switches on count: one conflict gives "Database X is", more give
                // "Databases ... are". Answering no keeps the user on the page.
                string question = String.Format("Database{0} {1} {2} already restoring accordingly with another schedule. Do you really want to continue?", source.Count == 1 ? "" : "s", bufferCloudDbNames, source.Count == 1 ? "is" : "are");
                bool ok = informer.ShowYesNo(question);
                if (!ok)
                    return false;
            }

            return true;
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // Without an actor or agent, the page passes with no passphrase check.
            if (_Data.SqlServerActor == null || _Data.SqlServerActor.Agent == null)
                return true;

            if (!_Data.SqlServerActor.Agent.CanExecuteQueries())
            {
                string messageTxt = string.Format("SQL Cloud Backup agent on {0} is now unavailable.", _Data.SqlServerActor.Agent.Host);
                informer.ShowInformation(messageTxt);
                return false;
            }

            var ids = _Data.SelectedDatabases.Keys.ToArray();
            // Only a Base64 form of the passphrase hash goes to the agent. It is checked against
            // all selected ids in one call.
            string hashcodeTxt = Convert.ToBase64String(RepositoryBLL.RepoSections.StorageInfo.GetHashOfPassphrase(_Data.Parameters.Passphrase));
            var r = _Data.SqlServerActor.Agent.QueryExecutor.ValidateDbPassphrases(ids, hashcodeTxt);
            if (!String.IsNullOrEmpty(r.Error))
            {
                informer.ShowError(r.Error);
                return false;
            }

            _Data.Parameters.NeedDecrypt = true;
            // The selection is split back into current-agent and other-agent id lists, which Load
            // unions again on a later visit.
            _Data.Parameters.CurrentAgentCloudDatabaseIds = _Data.SelectedDatabases.Where(entry => entry.Value.IsCurrentAgent).Select(entry => entry.Key).ToArray();
            _Data.Parameters.AnotherAgentsCloudDatabaseIds = _Data.SelectedDatabases.Where(entry => !entry.Value.IsCurrentAgent).Select(entry => entry.Key).ToArray();

            if (_Data.Uploads_SqlServers != null)
            {
                // Entries are sorted by FullName, but only DatabaseName is shown. Example: four
                // selected databases give "a, b and 2 other databases".
                var dbNames = _Data.SelectedDatabases.OrderBy(entry => entry.Value.FullName).Select(entry => entry.Value.DatabaseName).ToArray();
                const int compactCount = 2;
                var s = String.Join(", ", dbNames.Take(compactCount).ToArray());
                if (dbNames.Length > compactCount)
                    s += String.Format(" and {0} other databases", dbNames.Length - compactCount);
                _Data.Parameters.CloudDatabaseNames = s;
            }
            else
                _Data.Parameters.CloudDatabaseNames = String.Empty;

            return true;
        }

    }
}
