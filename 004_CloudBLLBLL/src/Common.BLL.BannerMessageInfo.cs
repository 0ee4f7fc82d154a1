/*
 * Describes one banner to show: which BannerId it is, a message and an alternate text, a Severity
 * and the extra figures in BannerMessageAdditionalInfo.
 */
using System;

namespace CloudBLL.BLL
{
	[Serializable]
	public class BannerMessageInfo
	{
		public BannerId Id { get; set; }
		public string Message { get; set; }
		public string AltMessage { get; set; }
		public Severity Severity { get; set; }
		public BannerMessageAdditionalInfo AdditionalInfo { get; set; }
	}

	/// <summary>
	/// Unknown is 0, which is also the value of any BannerId property left unset, such as
	/// BannerMessageTemplate.MessageId.
	/// </summary>
	[Serializable]
	public enum BannerId
	{
		Unknown = 0,
		TrialIsActive = 1,
		NotEnoughSpaceInCloudForUpload = 2,
		CloudDiskSpaceEnds = 3,
		TrialIsOver = 4,
		SubscriptionIsOver = 5
	}

	/// <summary>
	/// Threshold and ThresholdNonStrict share their names with the disk space pair in
	/// UserInfoForAgent2, and every field is a plain value.
	/// </summary>
	[Serializable]
	public class BannerMessageAdditionalInfo
	{
		public int Percents { get; set; }
		public int Threshold { get; set; }
		public int ThresholdNonStrict { get; set; }
		public bool isTrial { get; set; }
		public int RemainingDays { get; set; }
	}
}
