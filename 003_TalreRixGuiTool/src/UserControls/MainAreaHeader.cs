/*
 * Draws a header strip with a 48-pixel image at the left, a description label beside it that
 * stretches with the width, and a sunken bevel line along the bottom edge. Image and Description
 * read and write the picture box and label directly, so a hosting control such as MainArea sets
 * them in its own designer code.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace TalreRix.GuiTool.UserControls
{
    public class MainAreaHeader : UserControl
    {
        private IContainer components;
        private Label       bevel;
        private PictureBox  pictureBox;
        private Label labelDescription;

        [DisplayName("Image")]
        public Image Image
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }
        [DisplayName("Description")]
        public string Description
        {
            get { return labelDescription.Text; }
            set { labelDescription.Text = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.bevel = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bevel
            // 
            this.bevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bevel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bevel.Location = new System.Drawing.Point(0, 66);
            this.bevel.Name = "bevel";
            this.bevel.Size = new System.Drawing.Size(468, 2);
            this.bevel.TabIndex = 3;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(10, 10);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(48, 48);
            this.pictureBox.TabIndex = 4;
            this.pictureBox.TabStop = false;
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelDescription.Location = new System.Drawing.Point(70, 25);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(382, 36);
            this.labelDescription.TabIndex = 5;
            this.labelDescription.Text = "<Description>";
            // 
            // MainAreaHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.bevel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MinimumSize = new System.Drawing.Size(0, 68);
            this.Name = "MainAreaHeader";
            this.Size = new System.Drawing.Size(468, 68);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #region Constructor

        public MainAreaHeader()
        {
            InitializeComponent();
        }
        #endregion
    }
}
