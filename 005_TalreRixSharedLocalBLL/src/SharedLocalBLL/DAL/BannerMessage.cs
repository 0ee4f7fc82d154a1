using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A banner the agent asks the dashboard to show: its text template and the values for it.
	/// </summary>
	[Serializable]
	public class BannerMessage
	{
		public BannerId Id;
		public BannerSeverity Severity;
		public string TemplateMessage;

		/// <summary>
		/// The banner's values as attributes of a root element, such as &lt;root days="5"/&gt;.
		/// </summary>
		public string XmlParameters;
	}
}
