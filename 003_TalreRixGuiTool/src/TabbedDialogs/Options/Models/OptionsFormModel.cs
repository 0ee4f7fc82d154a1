/*
 * Holds the state of the agent options dialog: the edited data, a copy of the loaded values, and
 * one page model per tab. Data and PrevData are created once and shared with every page; each page
 * edits its part of Data and writes its own copy into PrevData after a successful load. LoadPages
 * must run before LoadSettings, Validate or SaveSettings, because those only iterate Pages.
 * GotoTab raises CurrentTabChanged so the view can switch pages, and GetQueryExecutor gives pages
 * the agent's executor or null.
 */
using System;
using System.Collections.Generic;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.SharedLocalBLL;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    class OptionsFormModel
    {
        public readonly AppEnvironment Env;
        public readonly SqlServerItem Server;
        public readonly AgentWrapper Agent;

        public readonly OptionsFormData Data;
        /// <summary>
        /// Only the reference is readonly; each page replaces its own tab field in this object when
        /// it loads.
        /// </summary>
        public readonly OptionsFormData PrevData;
        /// <summary>
        /// Filled only by LoadPages; adding a second page with the same key throws, so LoadPages is
        /// meant to run once.
        /// </summary>
        public readonly Dictionary<AgentOptionTab, BaseOptionsTabModel> Pages;

        internal class TabChangedEventArgs : EventArgs
        {
            public readonly AgentOptionTab Value;

            public TabChangedEventArgs(AgentOptionTab value)
            {
                this.Value = value;
            }
        }

        internal event EventHandler<TabChangedEventArgs> CurrentTabChanged;

        public OptionsFormModel(AppEnvironment env, SqlServerItem server)
        {
            this.Env = env;
            this.Server = server;
            this.Agent = server.Agent;
            Data = new OptionsFormData(this);
            PrevData = new OptionsFormData(this);

            Pages = new Dictionary<AgentOptionTab, BaseOptionsTabModel>();
        }

        public void LoadPages()
        {
            // When only the speed test is available, the cloud storage page is the only page
            // created.
            if (!Env.OnlySpeedTestAvailable)
            {
                Pages.Add(AgentOptionTab.Authentication, new AuthTabModel(this, Data.AuthTab, new AuthTab()));
                Pages.Add(AgentOptionTab.Connection, new ConnectionTabModel(this, Data.ConnectionTab, new ConnectionTab()));
                Pages.Add(AgentOptionTab.Notifications, new NotificationsTabModel(this, Data.NotificationsTab, new OptionsNotificationsTab()));
                Pages.Add(AgentOptionTab.FileBackup, new FileBackupTabModel(this, Data.FileBackupTab, new TabbedDialogs.Options.Pages.FileBackupTab()));
            }
            Pages.Add(AgentOptionTab.CloudStorage, new CloudStorageTabModel(this, Data.CloudStorageTab, new TabbedDialogs.Options.Pages.CloudStorageTab()));

            if (!Env.OnlySpeedTestAvailable)
            {
                Pages.Add(AgentOptionTab.Advanced, new AdvancedOptionsModel(this, Data.AdvancedTab, new AdvancedTab()));
            }
        }

        public void LoadSettings()
        {
            foreach (var page in Pages.Values)
            {
                page.LoadSettings();
            }
        }

        public bool NeedRestartAgent()
        {
            if (PrevData != null)
            {
                // Only a change on the Advanced page calls for an agent restart; no other page is
                // compared.
                if (!(Data.AdvancedTab.IsEquals(PrevData.AdvancedTab)))
                {
                    return true;
                }
            }

            return false;
        }

        public string SaveSettings()
        {
            foreach (var page in Pages.Values)
            {
                // Stops at the first page that returns a message, so later pages are not saved,
                // while changes already saved by earlier pages stay applied.
                string res = page.SaveSettings(PrevData);
                if (!string.IsNullOrEmpty(res))
                {
                    return res;
                }
            }

            return string.Empty;
        }

        public bool Validate()
        {
            foreach (var key in Pages.Keys)
            {
                BaseOptionsTabModel tab = Pages[key];
                // Pages that never loaded are skipped, so their default data is never validated.
                if (tab.IsLoaded && !tab.ValidateTab(PrevData))
                {
                    return false;
                }
            }
            return true;
        }

        public void GotoTab(AgentOptionTab tab)
        {
            if (CurrentTabChanged != null)
            {
                CurrentTabChanged(this, new TabChangedEventArgs(tab));
            }
        }

        public IServiceManager_10 GetQueryExecutor()
        {
            // Callers get null when there is no agent or it cannot run queries.
            if (Agent == null || !Agent.CanExecuteQueries())
            {
                return null;
            }

            return Agent.QueryExecutor;
        }
    }
}
