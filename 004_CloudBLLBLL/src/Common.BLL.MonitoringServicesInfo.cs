/*
 * Describes monitoring servers and the jobs registered on each. Each MonitoringServicesInfo holds
 * its jobs as an array that is null until assigned, and each JobsInfo also carries its own
 * ServerType.
 */
using System;

namespace CloudBLL.BLL
{
	public class MonitoringServicesInfo
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Url { get; set; }
		public MonitoringServerTypes ServerType { get; set; }
		public JobsInfo[] Jobs { get; set; }
	}

	/// <summary>
	/// Unknown (0) is the default for both ServerType properties.
	/// </summary>
	public enum MonitoringServerTypes
	{
		Unknown = 0,
		UMS = 1,
		Storage = 2
	}

	public class JobsInfo
	{
		public int Id { get; set; }
		public DateTime DateCreated { get; set; }
		public string Name { get; set; }
		public JobCodes JobCode { get; set; }
		public MonitoringServerTypes ServerType { get; set; }
	}

	/// <summary>
	/// Every code from 0 to 17 is numbered explicitly, so reordering members keeps their values.
	/// </summary>
	public enum JobCodes
	{
		Unknown = 0,
		UpdateLastActivityAndLastBackupDate = 1,
		UpdateAllocatedSpaceForReports = 2,
		SendNotificationsBySchedule = 3,
		SetupDeleteRequestByExpirationDate = 4,
		ActivityLogCountryUpdate = 5,
		RecalculateDiskUsageByAccountAndDate = 6,
		ClearObsoleteLogFiles = 7,
		RollbackAccountsWithExpiredSubscription = 8,
		DeletePendingAccounts = 9,
		DeleteDataFromAzure = 10,
		DeleteRevisionsFromAzure = 11,
		FindUnusedAzureContainers = 12,

		LoadMetricsFromAzure = 13,
		CheckSystemDisk = 14,
		UpdateAzureSAS = 15,
		SyncDeleteRequest = 16,
		UpdateDiskUsageStats = 17
	}
}
