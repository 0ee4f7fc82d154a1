/*
 * Runs a storage speed test in-process for the entry in a fixed storage array whose Id matches,
 * then writes upload and download speeds onto the given storage record. It returns the tester's
 * error message, or an empty string otherwise.
 */
using System.Linq;
using PublicServiceForAgent;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL.Azure.SpeedTest;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms
{
    internal class ConsoleSpeedTestWrapper: ISpeedTestWrapper
    {
        private readonly StorageInfo[] _storages;

        public ConsoleSpeedTestWrapper(StorageInfo[] storages)
        {
            _storages = storages;
        }

        public string RunSpeedTest(CloudStorageInfo storage)
        {
            // With no matching Id it returns empty without testing, so the record looks untouched
            // rather than failed.
            var storageInfo = _storages.Where(x => x.Id == storage.Id).FirstOrDefault();
            if (storageInfo == null)
            {
                return string.Empty;
            }
            var speedTest = new StorageSpeedTester(5242880L, new ErrorManager(new IErrorListener[0]));
            speedTest.Run(storageInfo.ServiceContainerUrl, storageInfo.TestBlobName);
            if (!string.IsNullOrEmpty(speedTest.ErrorMessage))
            {
                return speedTest.ErrorMessage;
            }
            storage.UploadSpeed = speedTest.UploadSpeed;
            storage.DownloadSpeed = speedTest.DownloadSpeed;
            storage.WasTested = true;
            return string.Empty;
        }
    }
}
