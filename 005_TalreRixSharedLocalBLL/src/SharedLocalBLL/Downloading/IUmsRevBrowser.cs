using System;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Lists the revisions uploaded to a storage location and checks them.
	/// </summary>
	public interface IUmsRevBrowser
	{
		ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers();

		ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter);

		/// <summary>
		/// passphraseHash: the Base64 of the passphrase's hash.
		/// </summary>
		ServiceQueryResult<bool> ValidateRevisionPassphrase(Guid revisionId, string passphraseHash);

		ServiceQueryResult<BackupFileInfo[]> GetRevisionDataFiles(UploadStorageType locationType, Guid revisionId);
	}
}
