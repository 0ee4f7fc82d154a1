/*
 * Draws an owner-drawn list of upload destinations. Each item shows an icon, a bold title and a
 * detail line, plus stacked Configure and Remove links at the right edge when configuration is
 * allowed. Drawing, cursor hit-testing and click handling all use the same two link-bounds
 * helpers, so the clickable areas match what was painted. Mouse handlers act on the item at
 * HotIndex through GetSelectedTypedItem and raise events with empty arguments, so subscribers must
 * ask the list which item is meant.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

#endregion

namespace TalreRix.GuiTool.Forms.UploadProviders
{
    /// <summary>
    /// Every item added here must be a TargetUploadLocationsItem, because drawing and
    /// GetSelectedTypedItem cast items to that type.
    /// </summary>
    public class TargetUploadLocationsList : ExtendedListBox
    {
        /// <summary>
        /// These are pixel layout constants, and the link widths plus the text margin decide where
        /// the links start from the right edge.
        /// </summary>
        private const int LinkWidth = 100;
        private const int VerticalMargin = 5;
        private const int LeftIconMargin = 10;
        private const int ImageWidth = 48;
        private const int ImageHeight = 48;
        private const int TextHorizontalMargin = 10;
        private const int RemoveLinkWidth = 100;

        /// <summary>
        ///     Configure link clicked for selected item.
        /// </summary>
        public event EventHandler ConfigureClicked;

        /// <summary>
        ///     Remove link clicked for selected item.
        /// </summary>
        public event EventHandler RemoveClicked;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TargetUploadLocationsList
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "TargetUploadLocationsList";
            this.ResumeLayout(false);
        }

        /// <summary>
        ///     Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.Control" />.
        /// </summary>
        /// <param name="disposing">
        ///     true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (boldFont != null)
            {
                boldFont.Dispose();
            }

            // The string format is created in the constructor, so it is released here before the
            // base class disposes.
            this.sfRightCenter.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public TargetUploadLocationsList()
        {
            this.InitializeComponent();

            this.HyperlinkFont = new Font(this.Font, FontStyle.Underline);

            // Far alignment right-justifies the link text and Center centers it vertically, so
            // each label sits against the right side of its link rectangle.
            this.sfRightCenter = new StringFormat {Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center};
        }

        protected override void Draw(ExtendedListBoxItem item, Graphics g, Rectangle bounds, DrawItemState state)
        {
            // The base draw runs first so that the icon and text are painted over the item
            // background.
            base.Draw(item, g, bounds, state);

            var typedItem = (TargetUploadLocationsItem) item;
            if (typedItem == null)
            {
                return;
            }

            string text1;
            string text2;
            // Any storage type other than Ftp reaches the SQL Cloud branch through the default
            // label. An Ftp entry must hold an FtpUploadStorage, because its Host is read through
            // a cast.
            switch (typedItem.Location.Type)
            {
                case UploadStorageType.Ftp:
                    {
                        text1 = "FTP server";
                        text2 = "ftp://" + ((FtpUploadStorage) typedItem.Location).Host;
                    }
                    break;
                default:
                case UploadStorageType.SqlCloud:
                    {
                        text1 = "SQL Cloud Backup";
                        text2 = "SQL Cloud Backup web storage";
                    }
                    break;
            }

            Assembly asm = Assembly.GetExecutingAssembly();
            // The icon is decoded from the embedded resource on each item paint and then disposed.
            // If the resource is missing, no icon is drawn, but the text keeps its offset.
            using (var s = asm.GetManifestResourceStream("TalreRix.GuiTool.Images.earth_network.ico"))
            {
                if (s != null)
                {
                    var img = Image.FromStream(s);
                    // This centers the icon vertically. For a 60-pixel item the icon top is Top +
                    // (60 - 48) / 2, which is Top + 6.
                    var r = new Rectangle(bounds.Left + LeftIconMargin, bounds.Top + ((bounds.Height - ImageHeight) / 2), ImageWidth, ImageHeight);

                    g.DrawImage(img, r);
                    img.Dispose();
                }
            }

            // Text starts at Left + 10 + 48 + 10, which is Left + 68. The title is 5 pixels below
            // the top and the detail line is a fixed 25 pixels below it.
            g.DrawString(text1, boldFont, SystemBrushes.ControlText,
                         bounds.Left + LeftIconMargin + ImageWidth + TextHorizontalMargin, bounds.Top + VerticalMargin);

            g.DrawString(text2, this.Font, SystemBrushes.ControlText, bounds.Left + LeftIconMargin + ImageWidth + TextHorizontalMargin,
                         bounds.Top + 25);

            // Both links are shown together or not at all, and the click handlers ignore items
            // without AllowConfigure.
            if (typedItem.AllowConfigure)
            {
                Rectangle linkBounds = this.GetConfigureLinkBounds(bounds);
                g.DrawString("Configure", this.HyperlinkFont, Brushes.Blue, linkBounds, this.sfRightCenter);

                linkBounds = this.GetRemoveLinkBounds(bounds);
                g.DrawString("Remove", this.HyperlinkFont, Brushes.Blue, linkBounds, this.sfRightCenter);
            }
        }

        /// <summary>
        /// The Remove link starts at the vertical middle and is one third of the item height tall.
        /// For a 60-pixel item with Right 400, it is at x 290 and y Top + 30, with height 20.
        /// </summary>
        private Rectangle GetRemoveLinkBounds(Rectangle bounds)
        {
            int linkHeight = bounds.Height / 3;
            var r = new Rectangle(bounds.Right - RemoveLinkWidth - TextHorizontalMargin, bounds.Top + (bounds.Height / 2), RemoveLinkWidth,
                                  linkHeight);
            return r;
        }

        /// <summary>
        /// For the same 60-pixel item, the Configure link has y Top + (60 - 40) / 2, which is Top +
        /// 10, and ends at 30. It always ends at Height / 2, the row where Remove begins, for odd
        /// heights too.
        /// </summary>
        private Rectangle GetConfigureLinkBounds(Rectangle bounds)
        {
            int linkHeight = bounds.Height / 3;
            var r = new Rectangle(bounds.Right - LinkWidth - TextHorizontalMargin, bounds.Top + (bounds.Height - linkHeight * 2) / 2, LinkWidth,
                                  linkHeight);
            return r;
        }

        /// <summary>
        /// The cursor becomes a hand only while the pointer is over one of the two link rectangles
        /// of the item at HotIndex.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // With a negative HotIndex there is nothing to test, so the cursor keeps its last
            // value.
            if (this.HotIndex < 0)
            {
                return;
            }

            Rectangle itemBounds = this.GetItemBounds(this.HotIndex);

            TargetUploadLocationsItem typedItem = this.GetSelectedTypedItem();
            if ((typedItem == null) || !typedItem.AllowConfigure)
            {
                return;
            }

            Rectangle linkBounds = this.GetConfigureLinkBounds(itemBounds);
            if (linkBounds.Contains(e.Location))
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                linkBounds = this.GetRemoveLinkBounds(itemBounds);
                if (linkBounds.Contains(e.Location))
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            TargetUploadLocationsItem typedItem = this.GetSelectedTypedItem();
            if ((typedItem == null) || !typedItem.AllowConfigure)
            {
                return;
            }

            // HotIndex is in range here, because GetSelectedTypedItem has just returned an item
            // for it.
            Rectangle itemBounds = this.GetItemBounds(this.HotIndex);

            Rectangle linkBounds = this.GetConfigureLinkBounds(itemBounds);
            if (linkBounds.Contains(e.Location))
            {
                // The sender is the list and the arguments are empty, so handlers must call
                // GetSelectedTypedItem to find the item.
                if (this.ConfigureClicked != null)
                {
                    this.ConfigureClicked(this, EventArgs.Empty);
                }
            }
            else
            {
                linkBounds = this.GetRemoveLinkBounds(itemBounds);
                if (linkBounds.Contains(e.Location))
                {
                    if (this.RemoveClicked != null)
                    {
                        this.RemoveClicked(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// This returns the item at HotIndex, not the list selection, and an out-of-range index
        /// such as -1 gives null.
        /// </summary>
        public TargetUploadLocationsItem GetSelectedTypedItem()
        {
            if ((this.HotIndex < 0) || (this.HotIndex >= this.Items.Count))
            {
                return null;
            }

            var typedItem = (TargetUploadLocationsItem) this.Items[this.HotIndex];
            return typedItem;
        }

        /// <summary>
        /// Double-clicking anywhere on a configurable item raises the same event as its Configure
        /// link.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            TargetUploadLocationsItem typedItem = this.GetSelectedTypedItem();
            if ((typedItem == null) || !typedItem.AllowConfigure)
            {
                return;
            }

            if (this.ConfigureClicked != null)
            {
                this.ConfigureClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This is an underlined copy of the control's font at construction time, used for both
        /// link labels.
        /// </summary>
        protected Font HyperlinkFont;
        private StringFormat sfRightCenter;
        private IContainer components;
    }

    /// <summary>
    /// Each list entry pairs an upload storage location with whether its Configure and Remove links
    /// are offered.
    /// </summary>
    public class TargetUploadLocationsItem : ExtendedListBoxItem
    {
        public bool AllowConfigure;
        public BaseUploadStorage Location;

        public TargetUploadLocationsItem(BaseUploadStorage location, bool allowConfigure)
        {
            this.Location = location;
            this.AllowConfigure = allowConfigure;
        }

        /// <summary>
        /// The same location (by its id) stays selected after the list is filled again.
        /// </summary>
        public override int CompareTo(ExtendedListBoxItem other)
        {
            var item = other as TargetUploadLocationsItem;
            // The result is 0 only for another TargetUploadLocationsItem with the same
            // Location.Id, and 1 otherwise, including for null. It therefore never orders items
            // and only tests equality.
            return item != null && item.Location.Id == Location.Id ? 0 : 1;
        }
    }
}
