/*
 * State shared by the verify-after-download wizard pages: the server, database and file named at
 * start, the revision, passphrase and encryption flag, the revision info, and the error text left
 * by the last validation.
 */
using System;
using TalreRix.SharedLocalBLL.Verification;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    internal class VerifyAfterDownloadData
    {
        public readonly string SqlServerName;
        public readonly string DatabaseName;
        public readonly string FileName;

        public Guid RevisionId;

        public string PassPhrase;
        public bool Encrypted;

        public VerifyAfterDownloadRevInfo VerifiedObjInfo;

        public string ErrorMessage;
        public readonly IVerificationExecutor VerificationExecutor;

        public VerifyAfterDownloadData(IVerificationExecutor executor, string sqlServerName, string databaseName, string fileName, Guid revisionId)
        {
            // A null executor is rejected here because ValidateRevision calls it without checking.
            if (executor == null)
            {
                throw new NullReferenceException("VerificationExecutor");
            }
            VerificationExecutor = executor;
            
            SqlServerName = sqlServerName;
            DatabaseName = databaseName;
            FileName = fileName;
            RevisionId = revisionId;
        }

        internal void ValidateRevision()
        {
            // VerifiedObjInfo and its RevInfo have to be set before this runs; each call replaces
            // ErrorMessage with the result's Error.
            var result = VerificationExecutor.ValidateRevision(VerifiedObjInfo.RevInfo.FileName, PassPhrase);
            ErrorMessage = result.Error;
        }
    }
}
