/*
 * A banner that reads the remaining days from the message's XML parameters. Any parse failure is
 * swallowed and leaves RemainingDays at 0; dismissing such a banner then stores 0, which reads
 * back as never dismissed.
 */
using System.Xml;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Workers;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DashboardBanner_SubscriptionWillBeOverSoon : DashboardBanner
    {
        public int RemainingDays;
        
        public DashboardBanner_SubscriptionWillBeOverSoon(BannerMessage banner)
            : base(banner)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(banner.XmlParameters);
                RemainingDays = XmlWorker.GetXmlInt(xmlDocument, "root/@days", 0);
            }
            catch { }
        }
    }
}
