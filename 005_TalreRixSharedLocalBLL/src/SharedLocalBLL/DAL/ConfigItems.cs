using System;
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

		/// <summary>
		/// The user-management web service, which answers the update checks.
		/// </summary>
		public static string DF_UMS_SERVICE_URL
		{
			get { return Get("DF_UMS_SERVICE_URL", "https://login.service.example/AuthenticationService.asmx"); }
		}

		/// <summary>
		/// The public web service, which lists the storage regions where the GUI has no agent to ask.
		/// </summary>
		public static string DF_PUBLIC_SERVICE_URL
		{
			get { return Get("DF_PUBLIC_SERVICE_URL", "https://ums.example/PublicService.asmx"); }
		}

		public static string DF_CUSTOMER_PORTAL_DEFAULT_URL
		{
			get { return Get("DF_CUSTOMER_PORTAL_DEFAULT_URL", "https://portal.service.example/Login.aspx"); }
		}

		/// <summary>
		/// Reads the app domain's config file by name: Mono's AppSettings would look for a config
		/// file beside this library when the app domain has no entry assembly.
		/// </summary>
		private static string Get(string name, string defaultValue)
		{
			var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
			var setting = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings[name];
			return setting == null || string.IsNullOrEmpty(setting.Value) ? defaultValue : setting.Value;
		}
	}
}
