namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// The product's name as boxes, titles and reports show it; its folders and version are
	/// RepositoryBLL.AppInfo's.
	/// </summary>
	public static class AppInfo
	{
		public const string Name = "SQL Cloud Backup";

		public static string NameForEnvironment
		{
			get { return Name; }
		}

		public static string FullName
		{
			get { return Name + " " + Version; }
		}

		public static string Version
		{
			get { return RepositoryBLL.AppInfo.Version; }
		}
	}
}
