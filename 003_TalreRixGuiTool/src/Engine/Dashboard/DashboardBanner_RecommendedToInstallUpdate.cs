/*
 * A banner that also parses an update URL and a dismiss flag from the message's XML parameters,
 * with empty string and true as fallbacks. Any parse failure is swallowed, leaving Url null and
 * CanBeDismissed false, so only the Upgrade button is offered.
 */
using System.Xml;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Workers;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DashboardBanner_RecommendedToInstallUpdate : DashboardBanner, IContainUrl
    {
        public string Url { get; private set; }
        public bool CanBeDismissed;

        public DashboardBanner_RecommendedToInstallUpdate(BannerMessage banner)
            : base(banner)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(banner.XmlParameters);
                Url = XmlWorker.GetXmlString(xmlDocument, "root/@url", string.Empty);
                CanBeDismissed = XmlWorker.GetXmlBool(xmlDocument, "root/@canBeDismissed", true);
            }
            catch { }
        }
    }
}
