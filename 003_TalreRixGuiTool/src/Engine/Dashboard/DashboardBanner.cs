/*
 * A displayable banner with ID, message text, severity and buttons, built from an agent's
 * BannerMessage or directly. The BannerMessage constructor copies the template text unformatted
 * and leaves Buttons null for the accumulator to fill. Compare checks only ID, message and
 * severity, ignores buttons, and dereferences both arguments.
 */
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DashboardBanner
    {
        public BannerId Id;
        public string Message;
        public BannerSeverity Severity;
        public IList<BannerButton> Buttons; 

        public DashboardBanner(BannerId id, string message, BannerSeverity severity)
        {
            Id = id;
            Message = message;
            Severity = severity;
        }

        public DashboardBanner(BannerMessage banner)
        {
            Id = banner.Id;
            Message = banner.TemplateMessage;
            Severity = banner.Severity;
        }

        public DashboardBanner(string message, BannerSeverity severity, IList<BannerButton> buttons)
        {
            Message = message;
            Severity = severity;
            Buttons = buttons;
        }

        public static bool Compare(DashboardBanner banner1, DashboardBanner banner2)
        {
            return banner1.Id == banner2.Id && banner1.Message == banner2.Message && banner1.Severity == banner2.Severity;
        }
    }
}
