/*
 * Backs the download manager window. It fills a list box with download, restore and verification
 * tasks from the current agent adapter, refreshing every two seconds and after some actions, and
 * turns list-box action clicks into status changes, wizards, explorer windows or log windows.
 * Nothing is listed until ChangeAdapter supplies an adapter, because UpdateItems returns early
 * while it is null. Open log windows are kept per task id in LogForms; each refresh pushes the
 * latest task state into them, and an entry is dropped when its form closes.
 */
using System;
using System.Collections.Generic;
using System.Data.Sql;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Forms.DownloadManager;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Verification;
using System.Net.NetworkInformation;
using System.Timers;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Forms
{
	class DownloadManagerModel
	{
		/// <summary>
		/// Task ids with an open log window; the array is replaced rather than edited on each
		/// change, under lock(this).
		/// </summary>
		private int[] InterestingTaskIds = new int[0];

		private IDownloadAgentAdapter AgentAdapter;
		/// <summary>
		/// Open log windows keyed by TaskId, guarded by locking the dictionary itself.
		/// </summary>
		private readonly Dictionary<int, DownloadRestoreLogForm> LogForms;

		private readonly IDownloadListBox _Listbox;
		private readonly AppEnvironment Env;
		private readonly System.Timers.Timer _Timer;

		public DownloadManagerModel( IDownloadListBox listbox, AppEnvironment appEnvironment )
		{
			Env = appEnvironment;
			LogForms = new Dictionary<int, DownloadRestoreLogForm>();

			_Listbox = listbox;
			_Listbox.ActionClicked += Listbox_ActionClicked;

			// System.Timers.Timer raises Elapsed on a thread-pool thread, so UpdateItems also runs
			// off the UI thread and can overlap calls made from UI handlers; LogForms is read and
			// changed there under its lock.
			_Timer = new System.Timers.Timer(2000);//2 sec
			_Timer.Elapsed += timer_Elapsed;
			_Timer.Start();
		}

		private void timer_Elapsed( object sender, ElapsedEventArgs e )
		{
			UpdateItems();
		}

		/// <summary>
		/// Dispatches each list-box action for the clicked item e.Data; Cancel asks first and
		/// targets the item's active sub-task when GetActiveItem returns one, otherwise the item
		/// itself.
		/// </summary>
		private void Listbox_ActionClicked( object sender, DownloadActionEventArgs e )
		{
			switch ( e.Action )
			{
				case DownloadListAction.Pause:
					ChangeStatus( e.Data, UniversalTaskStatus.Paused );
					break;

				case DownloadListAction.Cancel:
					var taskInfo = e.Data.GetActiveItem() ?? e.Data;
					string opName = GetOperationName( taskInfo );
					var message = string.Format( "Are you sure you want to cancel the {0}?", opName );
					var res = MsgBox.ShowYesNo( Env.DownloadManager, message );
					if ( res == DialogResult.Yes )
					{
						ChangeStatus( taskInfo, UniversalTaskStatus.Finished_Canceled );
					}
					break;

				case DownloadListAction.Options:
					EditOptions( e.Data );
					break;

				case DownloadListAction.OpenFolder:
					// Runs only for a local server: the loop walks up from TargetFileName, e.g.
					// D:\Dl\x.bak when it does not exist as a folder, then D:\Dl, and opens the
					// first folder that exists; any exception is ignored.
					if ( AgentAdapter.IsLocalServer )
					{
						try
						{
							var path = e.Data.TargetFileName;
							while ( IoWorker.IsValidFolderPath( path ) )
							{
								if ( Directory.Exists( path ) )
								{
									Process.Start( "explorer.exe", path );
									break;
								}
								path = Path.GetDirectoryName( path );
							}
						}
						catch
						{ }
					}

					break;

				case DownloadListAction.DeleteFromList:
					DeleteFromList( e.Data );
					break;

				case DownloadListAction.Verify:
					VerifyDownloadedFile( e.Data );
					break;

				case DownloadListAction.Restore:
					RestoreDatabase( e.Data );
					break;

				case DownloadListAction.TryAgain:
					ChangeStatus( e.Data, UniversalTaskStatus.QueuedUp );
					break;

				case DownloadListAction.Resume:
					ChangeStatus( e.Data, UniversalTaskStatus.QueuedUp ); //resuming is queueing
					break;

				case DownloadListAction.ShowLog:
					ShowLog( e.Data );
					break;
			}
		}

		/// <summary>
		/// Names the operation for the cancel prompt; task types other than these three read as
		/// "operation".
		/// </summary>
		private string GetOperationName( QueuedTaskInfo item )
		{
			switch ( item.Type )
			{
				case UniversalTaskType.DownloadBackup:
					return "download";

				case UniversalTaskType.RestoreBackup:
					return "restore";

				case UniversalTaskType.VerifyBackup:
					return "verification";

				default:
					return "operation";
			}
		}

		private void DeleteFromList( QueuedTaskInfo downloadItem )
		{
			// Deletion is keyed by RootTaskId rather than TaskId; on success the list is refreshed
			// at once instead of waiting for the timer.
			var res = AgentAdapter.DeleteDownloadFromList( downloadItem.RootTaskId );
			if ( !string.IsNullOrEmpty( res.Error ) )
			{
				MsgBox.ShowError( Env.P, res.Error );
				return;
			}
			UpdateItems();
		}

		private void VerifyDownloadedFile( QueuedTaskInfo downloadItemInfo )
		{
			IVerificationExecutor executor = AgentAdapter.CreateVerificationExecutor();

			var data = new VerifyAfterDownloadData( executor, downloadItemInfo.SqlServerName, downloadItemInfo.DatabaseName, downloadItemInfo.TargetFileName, downloadItemInfo.RevisionId );
			Form form = WizardManager.CreateVerifyAfterDownloadForm( data );
			form.Show( Env.DownloadManager );
		}

		/// <summary>
		/// Opens the restore wizard with this download as its source, so the source-type step is
		/// skipped.
		/// </summary>
		private void RestoreDatabase( QueuedTaskInfo downloadItem )
		{
			var sqlServer = AgentAdapter.FindSqlServerByName( downloadItem.SqlServerName );
			var restoreFromRevisionInfo = new RestoringRevisionInfo( downloadItem );
			var data = new RestoreWizardData( Env, sqlServer, downloadItem.DatabaseName, restoreFromRevisionInfo );
			data.SkipSelectSourceType = true;
			UpdateCredentialsIfNeed( downloadItem, data );
			Env.RunRestoreWizard( data );
		}

		/// <summary>
		/// Credentials are copied only when the adapter has no agent and a queue manager
		/// environment exists; Value1 becomes the login and Value2 the password, and a null result
		/// leaves the data unchanged.
		/// </summary>
		private void UpdateCredentialsIfNeed( QueuedTaskInfo downloadItem, BaseDownloadRestoreWizardData data )
		{
			if ( AgentAdapter.GetAgent() == null && Env.QueueManagerEnv != null )
			{
				var cred = Env.QueueManagerEnv.GetCredentialsForTask( downloadItem.TaskId );
				if ( cred != null )
				{
					data.UmsCredentials_Login = cred.Value1;
					data.UmsCredentials_Password = cred.Value2;
				}
			}
		}

		/// <summary>
		/// Shows the post-actions wizard modally; saving happens inside the page's ExecuteAction,
		/// so nothing follows an OK result here.
		/// </summary>
		private void EditOptions( QueuedTaskInfo downloadItemInfo )
		{
			//пришлось для обратной совместимости
			var domFake = new SmallLocationInfo
			{
				LocationId = downloadItemInfo.LocationId,
				LocationType = downloadItemInfo.LocationType
			};

			var sourceInfo = new RestoringRevisionInfo( downloadItemInfo );
			SqlServerItem ssi = AgentAdapter.FindSqlServerByName( downloadItemInfo.SqlServerName );
			// The server may not be found by name, in which case the wizard data gets null server
			// info.
			var sqlServerInfo = ssi != null ? ssi.SqlServerInfo : null;
			var data = new DownloadWizardData( Env, AgentAdapter.GetAgent(), sqlServerInfo, new[] { domFake }, sourceInfo );
			UpdateCredentialsIfNeed( downloadItemInfo, data );

			data.SetParentForm( Env.DownloadManager );
			var form = WizardManager.CreatePostDownloadActionsForm( data, downloadItemInfo );

			using ( form )
			{
				var res = form.ShowDialog();
				if ( res != DialogResult.OK )
				{
					return;
				}
			}
		}

		private void ChangeStatus( QueuedTaskInfo downloadItemInfo, UniversalTaskStatus status )
		{
			AgentAdapter.ChangeDownloadStatus( downloadItemInfo.TaskId, status );
		}

		public void ChangeAdapter( IDownloadAgentAdapter adapter )
		{
			// Swapping the adapter refreshes the list right away from the new source.
			AgentAdapter = adapter;
			UpdateItems();
		}

		private void UpdateItems()
		{
			if ( AgentAdapter == null )
			{
				return;
			}

			string serverName = AgentAdapter.HostName;
			// The empty-list text names the host when known, e.g. host srv1 gives "There are no
			// active or recent downloads on srv1".
			string suffix = !string.IsNullOrEmpty( serverName ) ? string.Format( " on {0}", serverName ) : string.Empty;
			string emptyText = string.Format( "There are no active or recent downloads{0}", suffix );
			ServiceQueryResult<QueuedTaskInfo[]> ret = AgentAdapter.GetDownloadRevisionStates();
			// A failed query shows its error in place of the list.
			_Listbox.InitItems( ret.Value ?? new QueuedTaskInfo[0], AgentAdapter.IsLocalServer, string.IsNullOrEmpty( ret.Error ) ? emptyText : ret.Error );

			// When Value is null, task messages and open log windows are left as they were.
			if ( ret.Value != null )
			{
				Env.ShowTaskMessages( AgentAdapter, ret.Value );
				//обновляем детали только для тех тасков, которые нам интересны
				lock ( LogForms )
				foreach ( var item in ret.Value )
				{
					if ( LogForms.ContainsKey( item.TaskId ) )
					{
						LogForms[item.TaskId].UpdateInfo( item );
					}
				}
			}
		}

		/// <summary>
		/// Opens a log window for the task or, if one is already open, brings it forward; the id is
		/// added to InterestingTaskIds in both cases.
		/// </summary>
		public void ShowLog( QueuedTaskInfo downloadInfo )
		{
			lock ( this )
			{
				var list = new List<int>( InterestingTaskIds );
				list.Add( downloadInfo.TaskId );
				InterestingTaskIds = list.ToArray();
				Debug.WriteLine( "add interesting task {0}", downloadInfo.TaskId );
			}

			if ( !LogForms.TryGetValue( downloadInfo.TaskId, out var logForm ) )
			{
				logForm = new DownloadRestoreLogForm( downloadInfo );
				// The close handler removes the task from InterestingTaskIds and LogForms, so a
				// later ShowLog for it creates a new window.
				logForm.FormClosed += ( sender, e ) =>
				{
					var form = (DownloadRestoreLogForm)sender;
					DontRequestDetailsFor( form.State.TaskId );
				};
				lock ( LogForms )
					LogForms.Add( downloadInfo.TaskId, logForm );
				logForm.Show( Env.DownloadManager );
				UpdateItems();
				//только что добавили задание, надо как можно быстрее его проверить
				_Timer.Stop();
				// Stop then Start restarts the two-second count from this moment.
				_Timer.Start();
			}
			else
			{
				logForm.Activate();
			}
		}

		/// <summary>
		/// Removes one occurrence of the id from InterestingTaskIds and then its log window from
		/// LogForms; if the id is not in the array, neither is changed.
		/// </summary>
		public void DontRequestDetailsFor( int taskId )
		{
			lock ( this )
			{
				int idx = Array.IndexOf( InterestingTaskIds, taskId );
				if ( idx < 0 || idx >= InterestingTaskIds.Length )
				{
					//right task id is unavailable
					return;
				}
				var list = new List<int>( InterestingTaskIds );
				list.Remove( taskId );
				InterestingTaskIds = list.ToArray();
				Debug.WriteLine( "remove interesting task {0}", taskId );
			}

			lock ( LogForms )
				LogForms.Remove( taskId );
		}

		public void CloseAllLogForms()
		{
			try
			{
				// Closes from a snapshot, because each Close runs the FormClosed handler that
				// removes the entry from LogForms; exceptions while closing are swallowed.
				DownloadRestoreLogForm[] toClose = new DownloadRestoreLogForm[LogForms.Count];
				LogForms.Values.CopyTo( toClose, 0 );
				foreach ( var form in toClose )
				{
					form.Close();
				}
			}
			catch
			{
			}
		}
	}
}
