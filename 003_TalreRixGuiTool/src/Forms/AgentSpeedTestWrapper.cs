/*
 * Runs a storage speed test through the injected executor and copies the measured speeds onto the
 * given storage record. It returns the executor's error text, or an empty string otherwise.
 */
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms
{
    internal class AgentSpeedTestWrapper: ISpeedTestWrapper
    {
        private readonly IServiceManager_10 _agentExecutor;

        public AgentSpeedTestWrapper(IServiceManager_10 executor)
        {
            _agentExecutor = executor;
        }

        public string RunSpeedTest(CloudStorageInfo storage)
        {
            var query = _agentExecutor.RunStorageSpeedTest(storage);
            if (!string.IsNullOrEmpty(query.Error))
            {
                return query.Error;
            }
            // With no error and no value it still returns empty, leaving the speeds and WasTested
            // unchanged.
            if (query.Value != null)
            {
                storage.WasTested = true;
                storage.UploadSpeed = query.Value.UploadSpeed;
                storage.DownloadSpeed = query.Value.DownloadSpeed;
            }
            return string.Empty;
        }
    }
}
