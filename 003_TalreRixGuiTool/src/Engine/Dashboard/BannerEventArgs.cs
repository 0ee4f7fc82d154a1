/*
 * Passes a clicked banner button's action and an optional URL to event handlers; BannerButton
 * pairs a label with its action.
 */
using System;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class BannerEventArgs : EventArgs
    {
        public readonly string Url;
        public readonly BannerAction Action;

        public BannerEventArgs(BannerAction action, string url)
        {
            Action = action;
            Url = url;
        }
    }

    public class BannerButton
    {
        public string Text;
        public BannerAction Action;
    }
}
