/*
 * State for the upload part of a wizard: upload locations, encryption passphrase, compression and
 * the single-file choice, plus calls that check upload quotas, get a query executor, load upload
 * settings and list database names.
 */
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.Downloading;
using System.Collections.Generic;

namespace TalreRix.GuiTool.Wizards
{
    internal interface IUploadWizardData
    {
        AppEnvironment Env { get; }
        string ErrorMessage { get; }

        BaseUploadTaskInfo[] UploadLocationData { get; set; }

        string ValidateUploadQuotas();

        bool Encrypt { get; set; }
        string Passphrase { get; set; }
        bool Compress { get; set; }
        bool AllBackupsToSingleFile { get; set; }

        SqlServerItem SqlServerActor { get; }
        ServiceQueryExecutor GetQueryExecutor();
        void GetUploadSettings();

        IEnumerable<string> GetDatabaseNames();
    }
}
