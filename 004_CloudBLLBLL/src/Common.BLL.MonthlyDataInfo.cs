/*
 * Per-month counts; in a default struct, Month is DateTime.MinValue.
 */
using System;

namespace CloudBLL.BLL
{
	public struct MonthlyDataInfo
	{
		public DateTime Month;
		public int ExecutesCount;
		public int RevisionsCount;
	}
}
