/*
 * Shows each task of a download or restore queue as one three-line item and turns right-clicks on
 * a selected item into a context menu. The menu is rebuilt each time it opens, from the selected
 * task's type and status. Choosing an entry raises ActionClicked with the action and that task.
 * InitItems may be called from any thread and also sets the flag that decides whether Open Folder
 * is offered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// The tasks of a download/restore queue, one item each (what, where, its state); the
	/// context menu offers the actions the selected task's state allows.
	/// </summary>
	public class DownloadListBox : ExtendedListBox, IDownloadListBox
	{
		private class TaskItem : ExtendedListBoxItem
		{
			public readonly QueuedTaskInfo Info;

			public TaskItem(QueuedTaskInfo info)
			{
				Info = info;
			}

			public override int CompareTo(ExtendedListBoxItem other)
			{
				var item = other as TaskItem;
				// Items order by TaskId; against an item that is not a TaskItem, this one counts
				// as greater.
				return item == null ? 1 : Info.TaskId.CompareTo(item.Info.TaskId);
			}
		}

		private bool _OnLocalServer;

		public event EventHandler<DownloadActionEventArgs> ActionClicked;

		public DownloadListBox()
		{
			ContextMenuStrip = new ContextMenuStrip();
			// Opening is cancelled when FillMenu finds no task, so an empty menu never appears.
			ContextMenuStrip.Opening += (sender, e) => e.Cancel = !FillMenu();
		}

		public void InitItems(IList<QueuedTaskInfo> items, bool onLocalServer, string emptyText)
		{
			if (InvokeRequired)
			{
				// From another thread, the call is queued to the UI thread and returns at once,
				// and the list is read only when the queued call runs.
				BeginInvoke((MethodInvoker)(() => InitItems(items, onLocalServer, emptyText)));
				return;
			}
			_OnLocalServer = onLocalServer;
			SetEmptyText(emptyText);
			var list = new List<ExtendedListBoxItem>();
			// The list is built last to first, so tasks A, B, C are passed on as C, B, A.
			for (int i = items.Count - 1; i >= 0; i--)
				list.Add(new TaskItem(items[i]));
			InitItems(list);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Right && SelectedItem != null)
				ContextMenuStrip.Show(this, e.Location);
		}

		/// <summary>
		/// The actions of the selected task's state; false when there is no task.
		/// </summary>
		private bool FillMenu()
		{
			var item = SelectedItem as TaskItem;
			ContextMenuStrip.Items.Clear();
			if (item == null)
				return false;
			var status = item.Info.Status;
			// New and Current count as running for both types, so a running restore also gets
			// Cancel.
			bool running = status == UniversalTaskStatus.New || status == UniversalTaskStatus.Current;
			bool download = item.Info.Type == UniversalTaskType.DownloadBackup;
			// download: a download is paused and resumed; a finished one is verified or restored
			if (download && running)
				AddAction("Pause", DownloadListAction.Pause, item.Info);
			if (download && status == UniversalTaskStatus.OnPause)
				AddAction("Resume", DownloadListAction.Resume, item.Info);
			if (download && status == UniversalTaskStatus.Completed)
			{
				AddAction("Verify", DownloadListAction.Verify, item.Info);
				AddAction("Restore", DownloadListAction.Restore, item.Info);
			}
			// a download's post actions are changed while it waits or is paused, a restore's while it
			// waits or once it has failed (Try Again runs them)
			if (download ? status == UniversalTaskStatus.New || status == UniversalTaskStatus.OnPause
				: status == UniversalTaskStatus.New || status == UniversalTaskStatus.Failed)
				AddAction("Options...", DownloadListAction.Options, item.Info);
			// A task gets either Cancel or Delete from List, never both. For example, a paused
			// download gets Resume, Options..., Cancel and Show Log, plus Open Folder on a local
			// server.
			if (running || (download && status == UniversalTaskStatus.OnPause))
				AddAction("Cancel", DownloadListAction.Cancel, item.Info);
			else
			{
				if (status == UniversalTaskStatus.Failed || status == UniversalTaskStatus.Interrupted)
					AddAction("Try Again", DownloadListAction.TryAgain, item.Info);
				AddAction("Delete from List", DownloadListAction.DeleteFromList, item.Info);
			}
			if (_OnLocalServer)
				AddAction("Open Folder", DownloadListAction.OpenFolder, item.Info);
			AddAction("Show Log", DownloadListAction.ShowLog, item.Info);
			return true;
		}

		private void AddAction(string text, DownloadListAction action, QueuedTaskInfo info)
		{
			ContextMenuStrip.Items.Add(text, null, (sender, e) =>
			{
				// The action and the task are the ones captured when the menu was filled.
				if (ActionClicked != null)
					ActionClicked(this, new DownloadActionEventArgs(action, info));
			});
		}

		/// <summary>
		/// A task's state as the list shows it (and its Show Log window).
		/// </summary>
		internal static string StatusText(UniversalTaskStatus status)
		{
			// Finished_Canceled reads "Cancelled"; any other state shows its enum name.
			return status == UniversalTaskStatus.Finished_Canceled ? "Cancelled" : status.ToString();
		}

		protected override void Draw(ExtendedListBoxItem item, Graphics g, Rectangle bounds, DrawItemState state)
		{
			var info = ((TaskItem)item).Info;
			bool download = info.Type == UniversalTaskType.DownloadBackup;
			var title = string.Format(download ? "Download {0} of {1}" : "Restore {0} on {1}", info.DatabaseName, info.SqlServerName);
			var line2 = string.Format(download ? "to {0}" : "from {0}", info.TargetFileName);
			// The percentage uses integer division and appears only for downloads whose Total is
			// above zero, so 512 of 2048 shows " 25%". The start time appears only when it is
			// later than DateTime.MinValue, and it is shown in local time.
			var line3 = string.Format("{0}{1}{2}", StatusText(info.Status),
				download && info.Progress != null && info.Progress.Total > 0 ? string.Format(" {0}%", info.Progress.CurrentPos * 100 / info.Progress.Total) : string.Empty,
				info.DateStartedUtc > DateTime.MinValue ? string.Format(" (started {0})", info.DateStartedUtc.ToLocalTime()) : string.Empty);
			var brush = (state & DrawItemState.Selected) != 0 ? Brushes.Navy : Brushes.Black;
			int height = GetTextHeight();
			// The lines start 4 px in and 2 px down and are one text height apart; the title falls
			// back to Font when there is no bold font.
			g.DrawString(title, boldFont ?? Font, brush, bounds.Left + 4, bounds.Top + 2);
			g.DrawString(line2, Font, brush, bounds.Left + 4, bounds.Top + 2 + height);
			// The status line of a Failed task is drawn in dark red whatever the selection.
			g.DrawString(line3, Font, info.Status == UniversalTaskStatus.Failed ? Brushes.DarkRed : brush, bounds.Left + 4, bounds.Top + 2 + 2 * height);
		}
	}
}
