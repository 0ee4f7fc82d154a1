/*
 * Page model that edits the post-download actions of an existing queued task. Load fills the
 * shared wizard data from the task's stored parameters, and ExecuteAction writes the changes back
 * through that data. Back is hidden and Next reads OK because the form built for this page holds
 * no other pages.
 */
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.GuiTool.Wizards.Download.Models;
using TalreRix.GuiTool.Wizards.Download.Pages;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms.DownloadManager
{
	class PostActionsPageModel2 : PostActionsModel
	{
		private QueuedTaskInfo _DownloadItem;

		public PostActionsPageModel2( DownloadWizardData data, UserControl control, QueuedTaskInfo downloadInfo ) : base( data, control )
		{
			_DownloadItem = downloadInfo;
		}

		public override bool ButtonBackVisible
		{
			get
			{
				return false;
			}
		}

		public override string ButtonNextText
		{
			get
			{
				return "OK";
			}
		}

		public override bool HasAction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Tasks in any other status are not saved, yet true is still returned.
		/// </summary>
		public override bool ExecuteAction( IWizardInformer informer )
		{
			//сохраняем доп действия
			if ( _DownloadItem.Status == UniversalTaskStatus.QueuedUp || _DownloadItem.Status == UniversalTaskStatus.Paused )
			{
				// A null or empty result means the change was stored; any other string is an error
				// message, which is shown, and false is returned.
				var err = _Data.ModifyPostAction( _DownloadItem );
				if ( !string.IsNullOrEmpty( err ) )
				{
					informer.ShowError( err );
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Unlike the base Load, this also loads the task's saved parameters; each step stops at
		/// the first error left in _Data.ErrorMessage, and the view is then not refreshed.
		/// </summary>
		public override void Load( IWizardInformer informer )
		{
			_Data.GetEmailSettings();

			if ( !string.IsNullOrEmpty( _Data.ErrorMessage ) )
			{
				informer.ShowError( _Data.ErrorMessage );
				return;
			}

			_Data.LoadParametersFromTasks( _DownloadItem.TaskId );

			if ( !string.IsNullOrEmpty( _Data.ErrorMessage ) )
			{
				informer.ShowError( _Data.ErrorMessage );
				return;
			}

			// The view refresh goes through ThreadGuiWorker.Invoke with the view's parent form
			// rather than being called directly from Load.
			var oContent = (PostActionsView)Content;
			ThreadGuiWorker.Invoke( oContent.ParentForm, ( MethodInvoker )( () =>
			{
				    oContent.UpdateView();
			    } ) );
		}
	}
}
