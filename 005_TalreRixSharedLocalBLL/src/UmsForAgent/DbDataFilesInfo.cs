using System;

namespace UmsForAgent
{
	/// <summary>
	/// The data files of a database uploaded to the cloud storage. Its members come with the
	/// scheduled restore job.
	/// </summary>
	[Serializable]
	public class DbDataFilesInfo
	{
	}
}
