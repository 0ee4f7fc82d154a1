using System.Globalization;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Downloads a backup; its state is the download's progress.
	/// </summary>
	public class DownloadTask : BaseTask
	{
		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.DownloadBackup; }
		}

		/// <summary>
		/// "current/total", in bytes.
		/// </summary>
		public static string WriteState(long current, long total)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", current, total);
		}

		/// <summary>
		/// A state that is empty or not written by WriteState reads as no progress.
		/// </summary>
		public static DownloadProgressState GetCurrentPosFromState(string state)
		{
			var result = new DownloadProgressState();
			var parts = (state ?? string.Empty).Split('/');
			long current, total;
			if (parts.Length == 2
				&& long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out current)
				&& long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out total))
			{
				result.CurrentPos = current;
				result.Total = total;
			}
			return result;
		}
	}
}
