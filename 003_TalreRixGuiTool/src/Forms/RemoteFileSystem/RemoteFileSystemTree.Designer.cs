namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
    partial class RemoteFileSystemTree
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public string SelectedPath { get; set; }
        public bool IsFolderSelected { get; set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteFileSystemTree));
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.tree = new System.Windows.Forms.TreeView();
            this._WaitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
            this.SuspendLayout();
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "");
            this.images.Images.SetKeyName(1, "");
            this.images.Images.SetKeyName(2, "text_align_justified.png");
            this.images.Images.SetKeyName(3, "harddisk.png");
            this.images.Images.SetKeyName(4, "harddisk_network.png");
            this.images.Images.SetKeyName(5, "diskdrive.png");
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.HideSelection = false;
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.images;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedImageIndex = 1;
            this.tree.Size = new System.Drawing.Size(150, 150);
            this.tree.TabIndex = 8;
            // 
            // RemoteFileSystemTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Name = "RemoteFileSystemTree";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList images;
        private const int I_IMAGE_INDEX_FOLDER = 0;
        private const int I_IMAGE_INDEX_SELECTED_FOLDER = 1;
        private const int I_IMAGE_FILE = 2;
        private const int I_IMAGE_HARD_DRIVE = 3;
        private const int I_IMAGE_NETWORK_DRIVE = 4;
        private const int I_IMAGE_REMOVABLE_DRIVE = 5;
        private System.Windows.Forms.TreeView tree;

        private TalreRix.GuiTool.UserControls.WaitingSplash _WaitingSplash;
    
        /// <summary>
        /// Determines whether to fill the tree with files.
        /// </summary>
        public bool ShowFiles;
    }
}
