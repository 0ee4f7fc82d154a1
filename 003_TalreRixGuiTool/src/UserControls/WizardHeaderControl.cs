/*
 * Builds a wizard-page header from a bold title label, a description label that stretches with the
 * control, and a 3D bevel line docked along the bottom edge. The public properties read and write
 * the labels' own text, location, font and color, and SetText fills both texts in one call.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace TalreRix.GuiTool.UserControls
{
    /// <summary>
    /// Wizard Header Control.
    /// </summary>
    public class WizardHeaderControl : UserControl
    {
        private IContainer components;
        private Label labelTitle;
        private Label labelDescription;
        private Label bevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardHeaderControl"/> class.
        /// </summary>
        public WizardHeaderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base class
        /// release the child labels.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The description is anchored on all four sides, so its text area grows with the header
        /// while the title keeps its fixed position.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new Label();
            labelDescription = new Label();
            bevel = new Label();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            labelTitle.Location = new Point(30, 10);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(32, 13);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Title";
            // 
            // labelDescription
            // 
            labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelDescription.Location = new Point(45, 24);
            labelDescription.Name = "labelDescription";
            labelDescription.Padding = new Padding(0, 1, 0, 0);
            labelDescription.Size = new Size(390, 38);
            labelDescription.TabIndex = 1;
            labelDescription.Text = "Description";
            // 
            // bevel
            // 
            bevel.BorderStyle = BorderStyle.Fixed3D;
            bevel.Dock = DockStyle.Bottom;
            bevel.Location = new Point(0, 63);
            bevel.Name = "bevel";
            bevel.Size = new Size(475, 2);
            bevel.TabIndex = 3;
            // 
            // WizardHeaderControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.Window;
            Controls.Add(bevel);
            Controls.Add(labelTitle);
            Controls.Add(labelDescription);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "WizardHeaderControl";
            Size = new Size(475, 65);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// DisplayName sets the label shown for this property in the designer's property grid.
        /// </summary>
        [DisplayName("Title")]
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        [DisplayName("TitleLocation")]
        public Point TitleLocation
        {
            get { return labelTitle.Location; }
            set { labelTitle.Location = value; }
        }

        [DisplayName("TitleFont")]
        public Font TitleFont
        {
            get { return labelTitle.Font; }
            set { labelTitle.Font = value; }
        }

        public Color TitleFontForeColor
        {
            get { return labelTitle.ForeColor; }
            set { labelTitle.ForeColor = value; }
        }

        [DisplayName("Description")]
        public string Description
        {
            get { return labelDescription.Text; }
            set { labelDescription.Text = value; }
        }

        [DisplayName("DescriptionLocation")]
        public Point DescriptionLocation
        {
            get { return labelDescription.Location; }
            set { labelDescription.Location = value; }
        }

        /// <summary>
        /// Each argument goes through its property into the matching label.
        /// </summary>
        public void SetText(string title, string description)
        {
            Title = title;
            Description = description;
        }
    }
}
