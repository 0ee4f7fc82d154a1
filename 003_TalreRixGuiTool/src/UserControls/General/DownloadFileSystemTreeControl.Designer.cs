namespace TalreRix.GuiTool.UserControls.General
{
    partial class DownloadFileSystemTreeControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal TriStateTreeView tree;
        private System.Windows.Forms.ImageList imageList;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadFileSystemTreeControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tree = new TriStateTreeView();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "diskdrive.png");
            this.imageList.Images.SetKeyName(1, "folder_closed.png");
            this.imageList.Images.SetKeyName(2, "file.png");
            this.imageList.Images.SetKeyName(3, "folder.png");
            this.imageList.Images.SetKeyName(4, "folder.png");
            //
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.imageList;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedImageIndex = 0;
            this.tree.Size = new System.Drawing.Size(221, 281);
            this.tree.TabIndex = 0;
            this.tree.TriStateStyleProperty = TriStateTreeView.TriStateStyles.Standard;
            this.tree.ShowLines = false;
            // 
            // DownloadFileSystemTreeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tree);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "DownloadFileSystemTreeControl";
            this.Size = new System.Drawing.Size(221, 281);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
