/*
 * Converts selected revisions of a storage file into SQL Server native backup files through a
 * three-step dialog: choose source and output, show progress, show the result. The constructor
 * binds restoreFileControl to one ConsoleFsAdapterForRestore, which later also browses for
 * folders, reports progress and runs the conversion. Clicking Convert validates the inputs, then
 * starts a background thread whose progress and outcome are sent back to the UI thread through
 * ThreadGuiWorker.Invoke. ShowStep alone decides which panels and buttons are visible. Closing the
 * form while that thread is alive asks for confirmation before aborting it.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

using UMS.SharedTypes;

using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.Utils;

using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.BackupDB;
using TalreRix.SharedLocalBLL.Restoring;

using TalreRix.SharedLocalBLL.Utils; 

namespace TalreRix.GuiTool.Wizards.Converter
{
    public partial class ConvertWizard : Form
    {
        /// <summary>
        /// Shared by restoreFileControl, the Browse button, the progress handler and the conversion
        /// thread, so one adapter instance serves the whole dialog.
        /// </summary>
        private ConsoleFsAdapterForRestore _RestoreHelper;

        /// <summary>
        /// Held from the constructor until the Shown event, when they are handed to
        /// restoreFileControl.Init.
        /// </summary>
        private Guid RevisionId;
        private string Filename;
        private string Passphrase;

        /// <summary>
        /// Set once a non-empty source file is chosen and never cleared here; ShowStep reads it so
        /// that returning to the first step after a failed conversion shows the output panel again.
        /// </summary>
        private bool _FileWasChanged;
        /// <summary>
        /// Null until the first conversion starts; FormClosing checks IsAlive on it before asking
        /// to cancel.
        /// </summary>
        private Thread _ThreadRestore;

        public ConvertWizard(string filename, Guid revisionId, string password)
        {
            InitializeComponent();
            // Overrides the designer's single selection so several revisions can be converted in
            // one run.
            restoreFileControl.MultiSelect = true;
            waitingSplash.SetDisabledControls(restoreFileControl, panelTarget, buttonConvert);

            _RestoreHelper = new ConsoleFsAdapterForRestore(this);
            restoreFileControl.SetInstance(_RestoreHelper);

            Filename = filename;
            RevisionId = revisionId;
            Passphrase = password;

            // Offers three substitutions for the output file name template; their descriptions
            // come from StorageFileNameGenerator and appear as the label's tooltip.
            TemplateFlags templateFlags = TemplateFlags.AgentMachineName
                | TemplateFlags.AccountUserName
                | TemplateFlags.UserVariable;
            string template = StorageFileNameGenerator.GetTemplateTooltip(templateFlags);
            labelFileName.Tooltip = string.Format("The following substitutions are available:\r\n{0}", template);

            Text = "Convert to a native SQL Server backup";
            // Runs before any file is chosen, so _FileWasChanged is still false and the output
            // panel stays hidden.
            ShowStep(WizardStep.SourceAndOutput);
            LinkHandlers();
        }

        private void LinkHandlers()
        {
            // The source file is loaded only once the form is on screen, and only when a file name
            // was passed in.
            Shown += delegate (object s, EventArgs e)
            {
                if (!string.IsNullOrEmpty(Filename))
                {
                    restoreFileControl.Init(Filename, RevisionId, Passphrase);
                }
            };

            restoreFileControl.FileWasChanged += delegate (object s, EventArgs e)
            {
                // Clearing the file name does not hide the panel again; only a non-empty name
                // shows it.
                if (!string.IsNullOrEmpty(restoreFileControl.FileName))
                {
                    panelTarget.Visible = true;
                    _FileWasChanged = true;
                }
            };

            buttonConvert.Click += new EventHandler(buttonConvert_Click);
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);

            _RestoreHelper.RestoreProgress += delegate (object s, RestoreEventArgs e)
            {
                // A zero total would divide by zero below, so such events leave the bar unchanged.
                if (e.TotalDataLength == 0)
                {
                    return;
                }

                // Multiplying before dividing keeps the precision: 750 of 3000 bytes gives 75000 /
                // 3000 = 25 percent.
                int iPercent = (int)((e.ProcessedDataLength * 100) / e.TotalDataLength);
                ThreadGuiWorker.Invoke(this, new MethodInvoker(
                    delegate ()
                    {
                        // The clamp keeps the value within the bar's range when processed data
                        // exceeds the total.
                        progressBar.Value = Math.Min(iPercent, progressBar.Maximum);
                    }
                ));
            };

            FormClosing += delegate (object s, FormClosingEventArgs e)
            {
                if (_ThreadRestore != null && _ThreadRestore.IsAlive)
                {
                    // Answering No keeps the form open and the conversion running.
                    if (MsgBox.ShowYesNo(this, "Do you really want to cancel this operation?", 1) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }

                    _ThreadRestore.Abort();
                }
            };

            FormClosed += delegate (object s, FormClosedEventArgs e)
            {
                // The check box is shown only on the Finish step, so this normally fires after a
                // successful conversion.
                if (checkOpenFolder.Checked)
                {
                    GuiWorker.OpenFolder(textTargetFolder.Text);
                }
            };
        }

        /// <summary>
        /// Checks run in order: the source control's fields, a non-empty output folder, whether
        /// that folder exists or can be created, a non-empty file name, and its characters. The
        /// first failure shows a message and stops. A missing folder is only confirmed here; it is
        /// created later on the conversion thread.
        /// </summary>
        private void buttonConvert_Click(object sender, EventArgs e)
        {
            if (!restoreFileControl.ValidateFields())
            {
                return;
            }

            string targetFolder = textTargetFolder.Text.TrimEnd();
            if (string.IsNullOrEmpty(targetFolder))
            {
                MsgBox.ShowInformation(this, "Please specify an output folder.");
                return;
            }

            bool needCreateTargetFolder = false;

            if (!System.IO.Directory.Exists(targetFolder))
            {
                // An empty result means the folder can be created; otherwise the text describes
                // why not.
                string createError = IoWorker.CanCreateFolder(targetFolder, true);
                if (string.IsNullOrEmpty(createError))
                {
                    DialogResult result = MsgBox.ShowYesNo(this, "The specified folder does not exist. Do you want to create it?", 0);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                    needCreateTargetFolder = true;
                }
                else
                {
                    MsgBox.ShowExclamation(this, string.Format("SQL Cloud Backup cannot create the specified folder. Please specify a different folder.", targetFolder));
                    return;
                }
            }

            if (string.IsNullOrEmpty(textFileName.Text.Trim()))
            {
                MsgBox.ShowInformation(this, "Please specify a SQL Server native backup file name.");
                return;
            }

            // The untrimmed text is checked, so path separators, which count as invalid file-name
            // characters, are rejected and the template must be a bare name.
            if (textFileName.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                MsgBox.ShowInformation(this, "Backup file name contains incorrect symbols.");
                return;
            }

            StartRestore(needCreateTargetFolder, targetFolder);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            string newFolder = _RestoreHelper.BrowseForDestination(textTargetFolder.Text, true);
            if (!string.IsNullOrEmpty(newFolder))
            {
                textTargetFolder.Text = newFolder;
            }
        }

        /// <summary>
        /// Reads the dialog's controls, so it must run on the UI thread. It throws
        /// ArgumentException when no revision is selected.
        /// </summary>
        private ConfigurationConvert CreateConfig()
        {
            var oConfig = new ConfigurationConvert();
            oConfig.OperationType = OperationType.Convert;

            oConfig.StorageFile = restoreFileControl.FileName;
            // Joins the folder text with the template; substitutions in the template are resolved
            // later by the conversion, not here.
            oConfig.BackupFilenameTemplate = System.IO.Path.Combine(textTargetFolder.Text, textFileName.Text);

            //decryption
            if (restoreFileControl.NeedDecrypt)
            {
                // The passphrase is copied only when the source control reports that decryption is
                // needed.
                oConfig.PassPhrase = restoreFileControl.Passphrase;
            }

            //logging
            if (RegistryWorker.Instance.InternalVariables.LoggingEnabled)
            {
                oConfig.NeedLogging = true;
            }

            RevisionIntKey[] selectedRevisions = restoreFileControl.GetSelectedRevisions();
            if (selectedRevisions.Length == 0)
            {
                throw new ArgumentException("revlist");
            }
            oConfig.RevisionSet = selectedRevisions;

            return oConfig;
        }

        private void StartRestore(bool needCreateTargetFolder, string targetFolder)
        {
            // Switches to the progress view before building the config, so an exception from
            // CreateConfig leaves the dialog on the progress step.
            ShowStep(WizardStep.Progress);

            ConfigurationConvert oRestoringConfig = CreateConfig();
            _ThreadRestore = ThreadWorker.CreateBackgroundThread(
                new ThreadStart(
                    delegate ()
                    {
                        bool bResult;
                        string sError = string.Empty;
                        try
                        {
                            if (needCreateTargetFolder)
                            {
                                // Existence is checked again because the folder may have appeared
                                // after the user confirmed its creation.
                                if (!System.IO.Directory.Exists(targetFolder))
                                {
                                    System.IO.Directory.CreateDirectory(targetFolder);
                                }
                            }

                            bResult = _RestoreHelper.StartConvert(oRestoringConfig);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions flagged for a report are rethrown on the background
                            // thread; all others become a message and a false result.
                            ExceptionResult friendlyMsg = ExceptionProcessing.GetFriendlyMessage(ex);
                            if (friendlyMsg.NeedSendReport)
                            {
                                throw;
                            }
                            sError = friendlyMsg.Message;
                            bResult = false;
                        }

                        // Back on the UI thread: an error message returns to the first step after
                        // showing it, a false result without a message returns silently, and
                        // success moves to Finish.
                        ThreadGuiWorker.Invoke(this, new MethodInvoker(
                            delegate ()
                            {
                                if (!string.IsNullOrEmpty(sError))
                                {
                                    MsgBox.ShowError(this, sError);
                                    ShowStep(WizardStep.SourceAndOutput);
                                    return;
                                }

                                if (!bResult)
                                {
                                    ShowStep(WizardStep.SourceAndOutput);
                                    return;
                                }

                                ShowStep(WizardStep.Finish);
                            }));
                    }));

            _ThreadRestore.Start();
        }

        private enum WizardStep
        {
            SourceAndOutput,
            Progress,
            Finish
        }

        /// <summary>
        /// Sets header text from GetTitle and GetSubTitle, then toggles the controls for the step.
        /// Finish builds on the Progress layout, leaving the progress panel shown, and hides
        /// Convert, which the first step re-enables but does not make visible again.
        /// </summary>
        private void ShowStep(WizardStep step)
        {
            wizardHeader.Title = GetTitle(step);
            wizardHeader.Description = GetSubTitle(step);

            switch (step)
            {
                case WizardStep.SourceAndOutput:
                    restoreFileControl.Visible = true;
                    // Restores the output panel's visibility when coming back from a failed
                    // conversion.
                    panelTarget.Visible = _FileWasChanged; //for second call
                    panelProgress.Visible = false;

                    buttonConvert.Enabled = true;
                    break;

                case WizardStep.Progress:
                    progressBar.Value = 0;

                    restoreFileControl.Visible = false;
                    panelTarget.Visible = false;
                    panelProgress.Visible = true;

                    buttonConvert.Enabled = false;

                    labelProgress.Text = "Overall progress";
                    labelResult.Text = string.Empty;
                    checkOpenFolder.Visible = false;
                    break;

                case WizardStep.Finish:
                    progressBar.Value = progressBar.Maximum;

                    buttonConvert.Visible = false;
                    checkOpenFolder.Visible = true;
                    // Only the caption changes; the button's DialogResult stays Cancel, so it
                    // still closes the form through FormClosing.
                    buttonCancel.Text = "Close";

                    // The singular wording is used when exactly one revision is selected,
                    // otherwise the plural.
                    labelResult.Text = (restoreFileControl.GetSelectedRevisions().Length == 1)
                        ? "The selected backup was successfully converted. Click Close to close the wizard."
                        : "The selected backups were successfully converted. Click Close to close the wizard.";
                    break;

                default:
                    // Unknown steps throw with their numeric value as the message.
                    throw new Exception(((int)step).ToString());
            }
        }

        private string GetTitle(WizardStep step)
        {
            switch (step)
            {
                case WizardStep.SourceAndOutput:
                    return "Source and output files";

                case WizardStep.Progress:
                    return "Converting in progress";

                case WizardStep.Finish:
                    return "Success";
                default:
                    throw new Exception(((int)step).ToString());
            }
        }

        /// <summary>
        /// Like the Finish result text, the Finish subtitle uses the singular wording only for
        /// exactly one selected revision.
        /// </summary>
        private string GetSubTitle(WizardStep step)
        {
            switch (step)
            {
                case WizardStep.SourceAndOutput:
                    return "Specify source file, backups to convert and output file name and location.";

                case WizardStep.Progress:
                    return "Please wait while the selected backups are being converted.";

                case WizardStep.Finish:
                    return (restoreFileControl.GetSelectedRevisions().Length == 1)
                        ? "Backup was successfully converted."
                        : "Backups were successfully converted.";

                default:
                    throw new Exception(((int)step).ToString());
            }
        }
    }
}
