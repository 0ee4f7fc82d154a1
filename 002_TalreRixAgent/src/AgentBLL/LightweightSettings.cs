using System.Configuration;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// Settings read before any storage opens, from the app's config file (appSettings).
	/// </summary>
	public class LightweightSettings
	{
		public static readonly LightweightSettings Inst = new LightweightSettings();

		/// <summary>
		/// On unless the config file says "false".
		/// </summary>
		public bool LoggingEnabled
		{
			get { return ConfigurationManager.AppSettings["LoggingEnabled"] != "false"; }
		}
	}
}
