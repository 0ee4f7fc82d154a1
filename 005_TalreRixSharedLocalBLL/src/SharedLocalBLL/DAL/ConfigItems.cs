using System.Configuration;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Outside addresses, read from the app's config file (appSettings) under their own names;
	/// the default is used when the file has none.
	/// </summary>
	public static class ConfigItems
	{
		public static string DF_AER_SERVICE_URL
		{
			get { return Get("DF_AER_SERVICE_URL", "https://aer.service.example/ErrorReportService.asmx"); }
		}

		public static string DF_CUSTOMER_PORTAL_DEFAULT_URL
		{
			get { return Get("DF_CUSTOMER_PORTAL_DEFAULT_URL", "https://portal.service.example/Login.aspx"); }
		}

		private static string Get(string name, string defaultValue)
		{
			var value = ConfigurationManager.AppSettings[name];
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}
	}
}
