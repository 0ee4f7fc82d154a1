/*
 * A disk-space banner that parses usage percent, strict threshold and non-strict threshold from
 * the message's XML parameters, each falling back to 0. A parse failure is swallowed and leaves
 * all three at 0, so DismissDiskSpaceBanner then saves nothing.
 */
using System.Xml;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Workers;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DiskSpaceOverdraftDashboardBanner : DashboardBanner
    {
        public int Percents;
        public int Threshold;
        public int ThresholdNonStrict;

        public DiskSpaceOverdraftDashboardBanner(BannerMessage banner)
            : base(banner)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(banner.XmlParameters);
                Percents = XmlWorker.GetXmlInt(xmlDocument, "root/@percents", 0);
                Threshold = XmlWorker.GetXmlInt(xmlDocument, "root/@threshold", 0);
                ThresholdNonStrict = XmlWorker.GetXmlInt(xmlDocument, "root/@thresholdNonStrict", 0);
            }
            catch { }
        }
    }
}
