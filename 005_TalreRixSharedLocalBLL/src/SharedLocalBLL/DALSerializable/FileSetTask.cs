using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The file backup job: the ';'-terminated paths to back up (the agent's paths, '\\'
	/// separated, as its file tree shows them), how often they are scanned, and how the files
	/// go to the cloud (compressed or not, encrypted with the passphrase, older versions kept
	/// for ExpireAfterDays days).
	/// </summary>
	[Serializable]
	public class FileSetTask
	{
		public string Template;
		public int RescanPeriod;
		public PeriodType RescanPeriodType;
		public bool Compress;
		public string Passphrase;
		public int ExpireAfterDays;

		public TimeSpan GetRescanInterval()
		{
			return RescanPeriodType == PeriodType.Minute ? TimeSpan.FromMinutes(RescanPeriod) : TimeSpan.FromHours(RescanPeriod);
		}
	}
}
