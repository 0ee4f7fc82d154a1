using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    /// <summary>
    /// The summary box: a status icon beside the summary's lines.
    /// </summary>
    public class SummaryInfoControl : UserControl
    {
        private PictureBox pictureStatus;
        private Label labelInfo;

        public SummaryInfoControl()
        {
            pictureStatus = new PictureBox { Location = new Point(10, 10), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.CenterImage, Name = "pictureStatus" };
            labelInfo = new Label { Location = new Point(68, 10), AutoSize = true, Name = "labelInfo" };
            Controls.Add(pictureStatus);
            Controls.Add(labelInfo);
            Name = "SummaryInfoControl";
        }

        internal void SetSummaryInfo(Image image, DashboardHeader header)
        {
            pictureStatus.Image = image;
            labelInfo.Text = header.Text;
        }

        /// <summary>
        /// The summary comes as simple HTML: a &lt;br&gt; breaks the line, other tags are dropped.
        /// </summary>
        internal void SetSummaryInfo(Image image, string htmlText)
        {
            pictureStatus.Image = image;
            string text = Regex.Replace(htmlText ?? string.Empty, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            labelInfo.Text = System.Net.WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
        }

        internal void ClearSummary()
        {
            pictureStatus.Image = null;
            labelInfo.Text = string.Empty;
        }

        /// <summary>
        /// As high as its text or icon, whichever is taller, with the margins.
        /// </summary>
        internal void AdjustSize()
        {
            labelInfo.MaximumSize = new Size(System.Math.Max(50, Width - labelInfo.Left - 10), 0);
            Height = System.Math.Max(pictureStatus.Bottom, labelInfo.Bottom) + 10;
        }
    }
}
