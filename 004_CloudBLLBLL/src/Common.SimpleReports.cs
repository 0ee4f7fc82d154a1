/*
 * Report selectors numbered 0 to 5, with BasicDashboardStats at 0 as the default.
 */
namespace CloudBLL.BLL
{
	public enum AdminSimpleReports
	{
		BasicDashboardStats = 0,
		AliveUploadingByTimeframe,
		BasicReportsStats,
		ReportNewAccountsByTimeframe,
		ReportUsedSpaceByTimeframe,
		ReportUsedDiscSpace
	}
}
