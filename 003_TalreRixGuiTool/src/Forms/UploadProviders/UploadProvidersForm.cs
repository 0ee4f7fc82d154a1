/*
 * Lets the user pick an active agent and view, add, edit or remove its FTP upload locations.
 * Picking an agent in the combo starts a background fetch of its locations, and the list is
 * rebuilt on the UI thread. The add, configure and remove handlers all send one service call
 * through DoAction, which runs it on a worker thread and, on success, refreshes the list from the
 * same agent. The waiting splash is shown before each background job and hidden when the job
 * reports back.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using Ionic.Zip;
using System.Security.Cryptography;

using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Forms.UploadProviders
{
    public partial class UploadProvidersForm : Form
    {
        /// <summary>
        /// Holds the most recently started worker thread; each new job replaces the reference.
        /// </summary>
        private Thread _WorkThread;
        private readonly AgentListStore _Agents;

        /// <summary>
        /// Only agents whose status is Active are offered in the combo.
        /// </summary>
        public UploadProvidersForm(AgentListStore agents)
		{
            this._Agents = agents;

			InitializeComponent();

			// Uses the same key as SaveSize in the FormClosed handler, so the dialog reopens at
			// its last saved size.
			SizeSaver.Instance.LoadSize(this, "TargetUploadLocationsForm");
            waitingSplash.SetDisabledControls(new Control[] { comboAgents, listTargetUploadLocations, buttonAdd, buttonOK });

            // Handlers must be attached before the first item is selected below, so that the
            // selection change starts loading that agent's locations.
            LinkHandlers();

            comboAgents.Items.Clear();
            foreach (AgentWrapper agent in _Agents.AllAgents)
            {
                if (agent.Status == AgentStatus.Active)
                {
                    comboAgents.Items.Add(agent);
                }
            }
            // With no active agent nothing is selected, no fetch runs and the list stays empty.
            if (comboAgents.Items.Count > 0)
            {
                comboAgents.SelectedIndex = 0;
            }
		}

        private void LinkHandlers()
        {
            FormClosed += new FormClosedEventHandler(UploadProvidersForm_FormClosed);

            buttonAdd.Click += new EventHandler(buttonAddLocations_Click);

            comboAgents.SelectedIndexChanged += new EventHandler(comboAgents_SelectedIndexChanged);

            listTargetUploadLocations.ConfigureClicked += new EventHandler(listTargetUploadLocations_ConfigureClicked);
            listTargetUploadLocations.RemoveClicked += new EventHandler(listTargetUploadLocations_RemoveClicked);
        }

        /// <summary>
        /// Does nothing unless both an agent and a list item are selected.
        /// </summary>
        void listTargetUploadLocations_ConfigureClicked(object sender, EventArgs e)
        {
            AgentWrapper oCurrentAgent = comboAgents.SelectedItem as AgentWrapper;
            if (oCurrentAgent == null)
            {
                return;
            }

            TargetUploadLocationsItem oItem = listTargetUploadLocations.GetSelectedTypedItem();
            if (oItem == null)
            {
                return;
            }

            ConfigureUploadLocation(oCurrentAgent.QueryExecutor, oItem.Location);
        }

        /// <summary>
        /// Only FTP locations are editable: Unknown returns at once, and any other type matches no
        /// case and does nothing.
        /// </summary>
        private void ConfigureUploadLocation(IServiceManager_10 serviceManager, BaseUploadStorage uploadLocation)
        {
            switch (uploadLocation.Type)
            {
                case UploadStorageType.Unknown:
                    return;
                case UploadStorageType.Ftp:
                    using (FtpLocationForm oForm = new FtpLocationForm(
                        (FtpUploadStorage)uploadLocation, serviceManager))
                    {
                        if (oForm.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }

                        FtpUploadStorage newLocation = oForm.GetResult();
                        // The location is packed into UploadLocationInfo on the UI thread before
                        // the lambda is built, so the worker thread only sends the packed info.
                        UploadLocationInfo oInfo = ((BaseUploadStorage)newLocation).PackInfo();
                        Func<ServiceQueryResult> oAction = () => serviceManager.SaveUploadLocation(oInfo);
                        // Called inside the using block, but DoAction only starts the thread, so
                        // the dialog is disposed while the save may still be running.
                        DoAction(serviceManager, oAction);
                    }
                    break;
            }
        }

        void listTargetUploadLocations_RemoveClicked(object sender, EventArgs e)
        {
            AgentWrapper oCurrentAgent = comboAgents.SelectedItem as AgentWrapper;
            if (oCurrentAgent == null)
            {
                return;
            }

            TargetUploadLocationsItem oItem = listTargetUploadLocations.GetSelectedTypedItem();
            if (oItem == null)
            {
                return;
            }

            // Asks for confirmation first; any answer other than Yes leaves the location
            // untouched.
            if (MsgBox.ShowYesNo(this, "Are you sure you want to delete this FTP server from the list?"
                + " All pending uploads to this server will be canceled.",
                    1) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            // Removal is by the location's Id only; the list is reloaded from the agent
            // afterwards.
            Func<ServiceQueryResult> oAction = () => oCurrentAgent.QueryExecutor.RemoveUploadLocation(oItem.Location.Id);
            DoAction(oCurrentAgent.QueryExecutor, oAction);
        }

        /// <summary>
        /// Runs the action on a background thread. On an error it hides the splash and shows the
        /// message on the UI thread, skipping the refresh; on success RefreshUploadLocations hides
        /// the splash, so each path clears it exactly once.
        /// </summary>
        private void DoAction(IServiceManager_10 serviceManager, Func<ServiceQueryResult> action)
        {
            waitingSplash.Activate(this, "Please wait. Working.");
            _WorkThread = ThreadWorker.CreateBackgroundThread(delegate
            {
                ServiceQueryResult oResult = action();
                if (!String.IsNullOrEmpty(oResult.Error))
                {
                    ThreadGuiWorker.Invoke(this, delegate
                    {
                        waitingSplash.Deactivate();
                        MsgBox.ShowError(this, oResult.Error);
                    });
                    return;
                }

                RefreshUploadLocations(serviceManager);
            });
            _WorkThread.Start();
        }

        /// <summary>
        /// Each change of agent starts a fresh background load of that agent's locations.
        /// </summary>
        void comboAgents_SelectedIndexChanged(object sender, EventArgs e)
        {
            AgentWrapper oCurrentAgent = comboAgents.SelectedItem as AgentWrapper;
            if (oCurrentAgent == null)
            {
                return;
            }

            waitingSplash.Activate(this, "Please wait. Working.");
            _WorkThread = ThreadWorker.CreateBackgroundThread(delegate
            {
                RefreshUploadLocations(oCurrentAgent.QueryExecutor);
            });
            _WorkThread.Start();
        }

        /// <summary>
        /// Runs on the calling worker thread for the service query, then moves to the UI thread to
        /// update the controls. On error the list keeps its previous items.
        /// </summary>
        private void RefreshUploadLocations(IServiceManager_10 serviceManager)
        {
            ServiceQueryResult<UploadLocationInfo[]> oResult = serviceManager.GetUploadLocations();
            ThreadGuiWorker.Invoke(this, delegate
            {
                if (!String.IsNullOrEmpty(oResult.Error))
                {
                    MsgBox.ShowError(this, oResult.Error);
                }
                else
                {
                    List<TargetUploadLocationsItem> list = new List<TargetUploadLocationsItem>();

                    foreach (UploadLocationInfo oUploadLocationInfo in oResult.Value)
                    {
                        // Locations of any type other than Ftp are left out of the list.
                        if (oUploadLocationInfo.Type == UploadStorageType.Ftp)
                        {
                            BaseUploadStorage location  = BaseUploadStorage.CreateFrom(
                                oUploadLocationInfo.Id,
                                oUploadLocationInfo.Type,
                                oUploadLocationInfo.XmlParameters);
                            // Depends on the type that CreateFrom produced, so a location the
                            // factory could not resolve is marked as not savable to history.
                            bool bCanBeSavedToHistory = (location.Type != UploadStorageType.Unknown);
                            
                            TargetUploadLocationsItem item = new TargetUploadLocationsItem(location, bCanBeSavedToHistory);
                            list.Add(item);
                        }
                    }
                    // Replaces the list's contents with the freshly built items.
                    listTargetUploadLocations.InitItems(list);
                }
                // Hides the splash on both the error and success branches.
                waitingSplash.Deactivate();
            });
        }

        private void buttonAddLocations_Click(object sender, EventArgs e)
        {
            AgentWrapper oCurrentAgent = comboAgents.SelectedItem as AgentWrapper;
            if (oCurrentAgent == null)
            {
                return;
            }

            // Passing null opens the FTP dialog for a new location instead of an existing one.
            using (FtpLocationForm oForm = new FtpLocationForm(null, oCurrentAgent.QueryExecutor))
            {
                if (oForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                FtpUploadStorage newLocation = oForm.GetResult();
                UploadLocationInfo oInfo = ((BaseUploadStorage)newLocation).PackInfo();

                Func<ServiceQueryResult> oAction = () => oCurrentAgent.QueryExecutor.SaveUploadLocation(oInfo);
                DoAction(oCurrentAgent.QueryExecutor, oAction);
            }
        }

        /// <summary>
        /// Saves the size under the same key that the constructor loads from.
        /// </summary>
        void UploadProvidersForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SizeSaver.Instance.SaveSize(this, "TargetUploadLocationsForm");
        }
    }
}
