/*
 * Builds a fixed strip on the Info background: a 16x16 PictureBox at the left, kept vertically
 * centred on resize, and a LinkLabel anchored to fill the rest, with a frame painted round the
 * whole control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A bordered strip with a 16x16 picture and a one-line text that may hold links.
    /// </summary>
    public class SimpleInformer : UserControl
    {
        /// <summary>
        /// The text; links are made in it through GuiWorker.ActivateLinks.
        /// </summary>
        public LinkLabel LinkLabel;
        private PictureBox pictureBox;

        public SimpleInformer()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            LinkLabel = new LinkLabel();
            pictureBox = new PictureBox();
            ((ISupportInitialize)(pictureBox)).BeginInit();
            SuspendLayout();
            // 
            // LinkLabel
            // 
            LinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LinkLabel.LinkArea = new LinkArea(0, 0);
            LinkLabel.Location = new Point(26, 1);
            LinkLabel.Name = "LinkLabel";
            LinkLabel.Size = new Size(318, 22);
            LinkLabel.TabIndex = 0;
            LinkLabel.Text = "<Info text>";
            LinkLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox
            // 
            pictureBox.Location = new Point(5, 4);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(16, 16);
            pictureBox.TabIndex = 1;
            pictureBox.TabStop = false;
            // 
            // SimpleInformer
            // 
            BackColor = SystemColors.Info;
            Controls.Add(pictureBox);
            Controls.Add(LinkLabel);
            Name = "SimpleInformer";
            Size = new Size(346, 24);
            ((ISupportInitialize)(pictureBox)).EndInit();
            ResumeLayout(false);
        }

        [Browsable(true)]
        public string InfoText
        {
            get { return LinkLabel.Text; }
            set
            {
                LinkLabel.Text = value;
                // New text starts with no links, and a link area made for the previous text is
                // dropped.
                LinkLabel.LinkArea = new LinkArea(0, 0);
            }
        }

        public Image Picture
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // pictureBox can still be null while the control is being built; with the designed
            // height 24, Top is (24 - 16) / 2 = 4.
            if (pictureBox != null)
                pictureBox.Top = (Height - pictureBox.Height) / 2;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.WindowText, 0, 0, Width - 1, Height - 1);
        }
    }
}
