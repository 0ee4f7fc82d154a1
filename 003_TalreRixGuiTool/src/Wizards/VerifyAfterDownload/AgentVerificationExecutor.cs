/*
 * Adapts the agent's IServiceManager_10 query executor to IVerificationExecutor, so verification
 * code can run revision checks through the agent. Both methods pass their arguments straight to
 * the executor given at construction and return its results unchanged.
 */
using System;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Verification;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    public class AgentVerificationExecutor : IVerificationExecutor
    {
        private readonly IServiceManager_10 _Executor;
        public AgentVerificationExecutor(IServiceManager_10 executor)
        {
            _Executor = executor;
        }

        public ServiceQueryResult ValidateRevision(string filename, string passphrase)
        {
            return _Executor.ValidateRevision(filename, passphrase);
        }

        public ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string path, Guid revisionId)
        {
            return _Executor.GetRevFileInfo(path, revisionId);
        }
    }
}
