/*
 * Keeps a download and restore list box in step with a download agent adapter. It polls the
 * adapter every two seconds, and again after some user actions. Action clicks from the list box
 * become status changes, option editing, opening a folder, deleting an entry or showing a log
 * window. Log windows are kept in LogForms by task id, and each poll passes fresh task state to
 * the window for that task. Nothing is listed until ChangeAdapter supplies an adapter, because
 * UpdateItems returns at once while Adapter is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Forms.DownloadManager;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
    class RestoreManagerModel
    {
        /// <summary>
        /// Open log windows by task id, at most one per task; the UI-thread handlers and the timer
        /// thread both use it.
        /// </summary>
        private readonly Dictionary<int, DownloadRestoreLogForm> LogForms;

        private IDownloadAgentAdapter Adapter;
        private readonly IDownloadListBox _Listbox;
        private readonly AppEnvironment Env;
        private readonly System.Timers.Timer _Timer;

        public RestoreManagerModel(IDownloadListBox listbox, AppEnvironment appEnvironment)
        {
            Env = appEnvironment;
            LogForms = new Dictionary<int, DownloadRestoreLogForm>();
            _Listbox = listbox;
            _Listbox.ActionClicked += Listbox_ActionClicked;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so UpdateItems runs off
            // the UI thread; LogForms is read and changed there under its lock.
            _Timer = new System.Timers.Timer(2000);
            _Timer.Elapsed += timer_Elapsed;
            _Timer.Start();
        }

        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateItems();
        }

        private void Listbox_ActionClicked(object sender, DownloadActionEventArgs e)
        {
            switch (e.Action)
            {
                case DownloadListAction.Restore:
                case DownloadListAction.Verify:
                case DownloadListAction.Resume:
                    break;
                case DownloadListAction.Cancel:
                    if (MsgBox.ShowYesNo(Env.RestoreManager, "Are you sure you want to cancel the restore?") == DialogResult.Yes)
                    {
                        // This only asks the adapter for the change; the list shows the new status
                        // on a later poll, since no refresh follows here.
                        ChangeStatus(e.Data, UniversalTaskStatus.CancelPending);
                    }
                    break;
                case DownloadListAction.Options:
                    EditOptions(e.Data);
                    break;
                case DownloadListAction.OpenFolder:
                    // Explorer opens only when the adapter reports a local server; for any other
                    // server the click does nothing.
                    if (Adapter.IsLocalServer)
                    {
                        Process.Start("explorer.exe", Path.GetDirectoryName(e.Data.TargetFileName));
                    }
                    break;
                case DownloadListAction.DeleteFromList:
                    DeleteFromList(e.Data);
                    break;
                case DownloadListAction.TryAgain:
                    // TryAgain puts the task back to Queued through the adapter.
                    ChangeStatus(e.Data, UniversalTaskStatus.Queued);
                    break;
                case DownloadListAction.ShowLog:
                    RequestDetailsFor(e.Data);
                    break;
                case DownloadListAction.Separator:
                    break;
                default:
                    return;
            }
        }

        public void RequestDetailsFor(QueuedTaskInfo downloadInfo)
        {
            DownloadRestoreLogForm form;
            // If the task already has a window, a second ShowLog click brings that window forward
            // instead of opening another.
            if (!LogForms.TryGetValue(downloadInfo.TaskId, out form))
            {
                form = new DownloadRestoreLogForm(downloadInfo);
                // Removing the entry on close lets a later ShowLog for the same task create a new
                // window.
                form.FormClosed += (sender, e) =>
                {
                    var logForm = (DownloadRestoreLogForm) sender;
                    DontRequestDetailsFor(logForm.State.TaskId);
                };
                lock (LogForms)
                    LogForms.Add(downloadInfo.TaskId, form);
                form.Show(Env.RestoreManager);
                // The new window is filled at once, and restarting the timer puts the next poll a
                // full two seconds later.
                UpdateItems();
                _Timer.Stop();
                _Timer.Start();
            }
            else
            {
                form.Activate();
            }
        }

        public void DontRequestDetailsFor(int taskId)
        {
            lock (LogForms)
                LogForms.Remove(taskId);
        }

        public void CloseAllLogForms()
        {
            try
            {
                // ToArray takes a snapshot because each Close raises FormClosed, which removes
                // that form from LogForms while the loop is still running.
                foreach (var f in LogForms.Values.ToArray())
                {
                    f.Close();
                }
            }
            catch
            {
            }
        }

        private void DeleteFromList(QueuedTaskInfo downloadItem)
        {
            // Deletion is keyed by RootTaskId, while status changes and log windows use TaskId.
            var qr = Adapter.DeleteDownloadFromList(downloadItem.RootTaskId);
            // A non-empty Error is shown to the user and the list is not refreshed; otherwise the
            // list reloads at once.
            if (!string.IsNullOrEmpty(qr.Error))
            {
                MsgBox.ShowError(Env.P, qr.Error);
            }
            else
            {
                UpdateItems();
            }
        }

        private void EditOptions(QueuedTaskInfo info)
        {
            var ri = new RestoringRevisionInfo(info);
            var data = new RestoreWizardData(Env, null, info.DatabaseName, ri);
            // The post-restore actions form is disposed once its dialog closes; whatever the
            // result, nothing more is done here.
            using (var f = WizardManager.CreatePostRestoreActionsForm(data, info))
            {
                var r = f.ShowDialog();
                if (r != DialogResult.OK)
                {
                    return;
                }
            }
        }

        private void ChangeStatus(QueuedTaskInfo info, UniversalTaskStatus status)
        {
            Adapter.ChangeDownloadStatus(info.TaskId, status);
        }

        public void ChangeAdapter(IDownloadAgentAdapter adapter)
        {
            // Swapping the adapter refreshes the list at once, and every later poll uses the new
            // adapter.
            Adapter = adapter;
            UpdateItems();
        }

        
        private void UpdateItems()
        {
            if (Adapter == null) return;

            var hn = Adapter.HostName;
            // For example, HostName "srv1" gives "There are no active or recent downloads on
            // srv1"; a null or empty HostName adds no suffix.
            var on = string.IsNullOrEmpty(hn) ? string.Empty : string.Format(" on {0}", hn);
            var noItemsText = string.Format("There are no active or recent downloads{0}", on);

            var r = Adapter.GetRestoreRevisionStates();
            // A null result leaves both the list and the log windows as they were.
            if (r.Value == null) return;
            _Listbox.InitItems(r.Value, Adapter.IsLocalServer, noItemsText);
            Env.ShowTaskMessages(Adapter, r.Value);
            if (r.Value != null)
            {
                lock (LogForms)
                foreach (var item in r.Value)
                {
                    // Only tasks that have an open log window are pushed to it; other entries are
                    // skipped.
                    if (LogForms.ContainsKey(item.TaskId))
                    {
                        LogForms[item.TaskId].UpdateInfo(item);
                    }
                }
            }
        }
    }
}
