/*
 * Backs the File Backup tab by reading whether the feature is enabled and whether the agent has a
 * file backup job. It writes the flag back when the user changes it. Loading stores a copy in
 * Model.PrevData, which saving compares with, and the Cloud Storage tab reads EnableFileBackup
 * from this data. Turning the feature off asks for confirmation first, and when a job exists
 * saving also cancels file uploading.
 */
using System.Windows.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Pages;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
  class FileBackupTabModel : BaseOptionsTabModel
  {
    #region Fields

    private readonly FileBackupTabData _Data;
    private readonly FileBackupTab _Tab;

    #endregion


    #region Properties

    public override string Title
    {
      get { return "File Backup"; }
    }

    #endregion


    public FileBackupTabModel(OptionsFormModel model, FileBackupTabData data, FileBackupTab tab)
      : base(model, tab)
    {
      _Data = data;
      _Tab = tab;
    }


    protected override bool ValidateTabBody(OptionsFormData prevData)
    {
      // Prompts only when a job exists, the feature was on initially and the user has now turned
      // it off.
      if (_Data.HasFileBackupTask && _Data.EnableFileBackupInitValue && !_Data.EnableFileBackup)
      {
        DialogResult answer = MsgBox.ShowYesNo(_Tab, "File Backup job is configured on the specified " +
                                                     "SQL Cloud Backup agent. Do you want to disable " +
                                                     "File Backup feature and disable the job?");

        if (answer == DialogResult.No)
        {
          return false;
        }
      }
      return true;
    }


    protected override string LoadSettingsBody()
    {
      SharedLocalBLL.IServiceManager_10 queryExecutor = Model.GetQueryExecutor();
      SdfSession session = new SdfSession(queryExecutor);
      _Data.EnableFileBackup = (bool)session.GetOption<bool>(AgentOption.FileBackupEnabled);
      ServiceQueryResult<FileBakupSettingsContent> settingsResult = queryExecutor.GetFilesBackupTask();
      // Only a returned task object counts as a configured job.
      _Data.HasFileBackupTask = settingsResult.Value != null && settingsResult.Value.Task != null;

      // Session errors are checked after the task query, and the baseline is stored only when
      // there were none.
      if (session.WasErrors)
      {
        return session.ErrorMessage;
      }
      Model.PrevData.FileBackupTab = new FileBackupTabData(_Data);
      return string.Empty;
    }


    protected override string SaveSettingsBody(OptionsFormData prevData)
    {
      if (!_Data.IsEquals(prevData.FileBackupTab))
      {
        SharedLocalBLL.IServiceManager_10 queryExecutor = Model.GetQueryExecutor();
        SdfSession session = new SdfSession(queryExecutor);
        session.SetOption(AgentOption.FileBackupEnabled, _Data.EnableFileBackup ? "1" : "0");

        // Disabling the feature while a job exists also cancels file uploading. That call's error
        // is returned as is, ahead of any session error.
        if (!_Data.EnableFileBackup && _Data.HasFileBackupTask)
        {
          ServiceQueryResult result = queryExecutor.CancelFilesUploading();

          if (!string.IsNullOrEmpty(result.Error))
          {
            return result.Error;
          }
        }

        if (session.WasErrors)
        {
          return session.ErrorMessage;
        }
      }
      return string.Empty;
    }
  }
}
