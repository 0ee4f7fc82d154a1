/*
 * Serializable lookup records for banner timeframes and banner templates; each template is tied to
 * one BannerId and may be marked default.
 */
using System;

namespace CloudBLL.BLL
{
	[Serializable]
	public sealed class BannerMessageTimeframe
	{
		public int Id { get; set; }
		public string Description { get; set; }
	}

	[Serializable]
	public sealed class BannerMessageTemplate
	{
		public int Id { get; set; }
		public BannerId MessageId { get; set; }
		public string MessageName { get; set; }
		public string Template { get; set; }
		public bool IsDefault { get; set; }
	}
}
