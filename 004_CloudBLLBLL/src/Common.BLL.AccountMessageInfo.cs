/*
 * Holds account messages in two shapes: the full one adds read tracking and an optional expiry,
 * while the string variant is what UserInfo.ActualMessages and UserInfoForAgent2.Messages carry.
 */
using System;

namespace CloudBLL.BLL
{
	public class AccountMessageInfo
	{
		public int ID { get; set; }
		public string Type { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public bool IsRead { get; set; }
		public string Status { get; set; }
		public DateTime? ValidUntil { get; set; }
		public DateTime? ReadDate { get; set; }
		public DateTime DateCreated { get; set; }
	}

	public class AccountMessageStringInfo
	{
		public int ID { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public string Status { get; set; }
		public string Type { get; set; }
		public DateTime DateCreated { get; set; }
	}
}
