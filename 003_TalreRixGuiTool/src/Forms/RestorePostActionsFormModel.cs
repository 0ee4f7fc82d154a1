/*
 * Builds a wizard that holds a single page for editing the post-restore actions of an existing
 * queued download task. FillPages creates that page from the shared restore data, a new actions
 * view and the task, and registers the page under its own Key.
 */
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.Restore.Views;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Restore.Models;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
    internal class RestorePostActionsFormModel : WizardModelBase
    {
        /// <summary>
        /// This is the task whose post-restore actions are edited. It is passed unchanged to the
        /// page model.
        /// </summary>
        private QueuedTaskInfo _DownloadItem;

        private readonly RestoreWizardData _Data;

        public RestorePostActionsFormModel(RestoreWizardData data, QueuedTaskInfo downloadItem)
        {
            _DownloadItem = downloadItem;
            _Data = data;

        }

        protected override void FillPages()
        {
            RestorePostActionsPageModel2 page = new RestorePostActionsPageModel2(_Data,
                                                           new PostRestoreActionsView(_Data), _DownloadItem);
            Pages.Add(page.Key, page);
        }
    }
}
