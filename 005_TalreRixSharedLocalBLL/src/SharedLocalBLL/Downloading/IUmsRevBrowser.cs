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

	/// <summary>
	/// The revisions a wizard's filters choose: at most revCount of them (all where it is not
	/// positive), created since the date given, of the backup types given.
	/// </summary>
	public static class UmsRevBrowserFilters
	{
		public static ServiceQueryResult<CloudRevisionInfo[]> GetAvailableRevisions(this IUmsRevBrowser browser, int databaseId, int revCount, DateTime since, BackupTypeFilter backupTypeFilter)
		{
			return browser.GetUploadedRevisions(databaseId, revCount, since, DateTime.MaxValue, backupTypeFilter);
		}
	}
}
