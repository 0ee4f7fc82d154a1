/*
 * Backs the Cloud Storage tab of the options dialog by loading the list of storage regions,
 * checking the user's choice and sending it to the agent. The list comes from the agent's query
 * executor, or from the public service when Model.Env.OnlySpeedTestAvailable is set. Either way
 * the list goes into the shared _Data with a matching speed-test wrapper, and a copy is stored in
 * Model.PrevData as the baseline. Validation and saving both compare _Data with that baseline, and
 * validation also reads the File Backup tab's data.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options.Pages;
using TalreRix.SharedLocalBLL.DAL;
using PublicServiceForAgent;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.UmsLight;
using TalreRix.SharedLocalBLL.Ums.UmsLight;
using TalreRix.SharedLocalBLL.Ums.UmsLight.MSWrappers;
using CloudBLL.BLL;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
  class CloudStorageTabModel : BaseOptionsTabModel
  {
    #region Fields

    /// <summary>
    /// Tab data shared with the form model: LoadCloudStorageList fills it, and ValidateTabBody and
    /// SaveSettingsBody compare it with the PrevData copy.
    /// </summary>
    private readonly CloudStorageTabData _Data;
    private readonly CloudStorageTab _Tab;
    /// <summary>
    /// Key passed to Model.GotoTab so that every prompt brings this tab into view first.
    /// </summary>
    private readonly AgentOptionTab _TabKey = AgentOptionTab.CloudStorage;

    #endregion


    #region Properties

    public override string Title
    {
      get { return "Cloud Storage"; }
    }

    #endregion


    public CloudStorageTabModel(OptionsFormModel model, CloudStorageTabData data, CloudStorageTab tab)
      : base(model, tab)
    {
      _Data = data;
      _Tab = tab;
    }

    /// <summary>
    /// Checks are skipped while file backup is disabled. Otherwise an empty choice is checked
    /// first, then a changed choice, and answering No to any prompt stops validation.
    /// </summary>
    protected override bool ValidateTabBody(OptionsFormData prevData)
    {
      if (!Model.Data.FileBackupTab.EnableFileBackup)
      {
        return true;
      }

      if (_Data.CurrentStorage == null)
      {
        // An empty choice passes when there are no regions or none was chosen before, so only
        // clearing an earlier choice is blocked.
        if (_Data.StorageList == null || _Data.StorageList.Length <= 0 || prevData.CloudStorageTab.CurrentStorage == null)
        {
          return true;
        }
        else
        {
          this.Model.GotoTab(_TabKey);
          MsgBox.ShowInformation(this.Content, "Please specify a storage region.");
          return false;
        }
      }

      if (!_Data.IsCurrentStorageEquals(prevData.CloudStorageTab))
      {
        // An upload speed of zero or less is taken to mean the region was never speed-tested.
        if (_Data.CurrentStorage.UploadSpeed <= 0)
        {
          this.Model.GotoTab(_TabKey);
          DialogResult answer = MsgBox.ShowYesNo(this.Content, 
            "You did not test upload and download speed for the specified storage region. "+
            "Do you want to continue without testing?");

          if (answer == DialogResult.No)
          {
            return false;
          }
        }

        // Example: previous region Id 1 and a new, untested Id 2 give two prompts in turn, and No
        // to either returns false.
        if (prevData.CloudStorageTab.CurrentStorage != null &&
            prevData.CloudStorageTab.CurrentStorage.Id != _Data.CurrentStorage.Id)
        {
          this.Model.GotoTab(_TabKey);
          DialogResult answer = MsgBox.ShowYesNo(this.Content, 
            "Do you want to change the default storage? "+
            "All previously uploaded data will remain in place.");

          if (answer == DialogResult.No)
          {
            return false;
          }
        }

      }

      return true;
    }


    protected override string LoadSettingsBody()
    {
      return LoadCloudStorageList();
    }


    /// <summary>
    /// Returns an empty string on success or an "Error 301" text. On failure it returns before
    /// _Data is filled and before the baseline is stored.
    /// </summary>
    public string LoadCloudStorageList()
    {
      CloudStorageInfo[] storageList;

      if (!Model.Env.OnlySpeedTestAvailable)
      {
        SharedLocalBLL.IServiceManager_10 queryExecutor = this.Model.GetQueryExecutor();
        ServiceQueryResult<CloudStorageInfo[]> result = queryExecutor.GetStorageList();

        if (!string.IsNullOrEmpty(result.Error))
        {
          return "Error 301:\r\n" + result.Error;
        }

        storageList = result.Value;

        this._Data.SetData(storageList);
        this._Data.SpeedTestWrapper = new AgentSpeedTestWrapper(queryExecutor);
      }
      else
      {
        // Without agent access the list comes straight from the public service, built with an
        // error manager that has no listeners.
        ServiceFactory serviceFactory = new ServiceFactory();

        PublicServiceWrapper wr = serviceFactory.CreatePublicService(
          new TalreRix.RepositoryBLL.Interfaces.ErrorManager(new TalreRix.RepositoryBLL.Interfaces.IErrorListener[0]),
          1, ConfigItems.DF_PUBLIC_SERVICE_URL);


        CloudBLL.BLL.OperationResult<StorageInfo[]> bllStorageList = wr.GetAvailableStorages(Guid.Empty);

        if (bllStorageList.Type != ResultType.Success)
        {
          return "Error 301:\r\n" + TalreRix.SharedLocalBLL.Ums.UmsResultManager.GetShortErrorMessage(bllStorageList.FailReason);
        }

        // Copies each service StorageInfo field by field into the agent-side CloudStorageInfo, so
        // the tab treats both sources the same way.
        storageList =
          (from x in bllStorageList.Data
           select new SharedLocalBLL.DAL.CloudStorageInfo
           {
             Id = x.Id,
             Name = x.Name,
             UploadSpeed = x.UploadSpeed,
             DownloadSpeed = x.DownloadSpeed,
             IsSelected = x.IsSelected
           }).ToArray();

        this._Data.SetData(storageList);
        this._Data.SpeedTestWrapper = new ConsoleSpeedTestWrapper(bllStorageList.Data);
      }
      // This copy is the baseline that later validation and saving compare against.
      Model.PrevData.CloudStorageTab = new CloudStorageTabData(_Data);
      return string.Empty;
    }


    protected override string SaveSettingsBody(OptionsFormData prevData)
    {
      // The choice is sent only through the agent and only when it differs from the loaded
      // baseline; otherwise nothing is written.
      if (!Model.Env.OnlySpeedTestAvailable && !_Data.IsCurrentStorageEquals(prevData.CloudStorageTab))
      {
        var queryExecutor = this.Model.GetQueryExecutor();
        ServiceQueryResult result = queryExecutor.SetCurrentStorage(this._Data.CurrentStorage);

        if (!string.IsNullOrEmpty(result.Error))
        {
          return "Error 300:\r\n" + result.Error;
        }
      }
      return string.Empty;
    }
  }
}
