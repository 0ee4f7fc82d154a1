/*
 * Holds the service handle, target database id, revision id and file name that the restoring
 * dialog's pages read, storing the constructor arguments without further logic.
 */
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using System;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails
{
    internal class RevRestoringLogData
    {
        public IServiceManager_10 QueryExecutor;

        public int TargetDatabaseId;
        public Guid RevisionId;

        public string Filename;

        public RevRestoringLogData(IServiceManager_10 queryExecutor,
            int targetDatabaseId, string filename, Guid revisionId)
        {
            TargetDatabaseId = targetDatabaseId;
            RevisionId = revisionId;
            Filename = filename;
            QueryExecutor = queryExecutor;
        }
    }
}
