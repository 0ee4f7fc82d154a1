namespace TalreRix.GuiTool.UserControls.General
{
    partial class FileSystemTreeControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSystemTreeControl));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("oci.dll");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("security.dll");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("system32", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Windows", new System.Windows.Forms.TreeNode[] {
            treeNode3});
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("page.sys");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("C:\\", new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode5});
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
            treeNode1.ImageIndex = 2;
            treeNode1.Name = "Node4";
            treeNode1.StateImageIndex = 0;
            treeNode1.Text = "oci.dll";
            treeNode2.ImageIndex = 2;
            treeNode2.Name = "Node5";
            treeNode2.StateImageIndex = 0;
            treeNode2.Text = "security.dll";
            treeNode3.ImageIndex = 1;
            treeNode3.Name = "Node3";
            treeNode3.StateImageIndex = 0;
            treeNode3.Text = "system32";
            treeNode4.ImageIndex = 1;
            treeNode4.Name = "Node1";
            treeNode4.StateImageIndex = 0;
            treeNode4.Text = "Windows";
            treeNode5.ImageIndex = 2;
            treeNode5.Name = "Node2";
            treeNode5.StateImageIndex = 0;
            treeNode5.Text = "page.sys";
            treeNode6.ImageIndex = 0;
            treeNode6.Name = "Node0";
            treeNode6.StateImageIndex = 0;
            treeNode6.Text = "C:\\";
            this.tree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode6});
            this.tree.SelectedImageIndex = 0;
            this.tree.ShowLines = false;
            this.tree.Size = new System.Drawing.Size(221, 281);
            this.tree.TabIndex = 0;
            this.tree.TriStateStyleProperty = TriStateTreeView.TriStateStyles.Standard;
            // 
            // FileSystemTreeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tree);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "FileSystemTreeControl";
            this.Size = new System.Drawing.Size(221, 281);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
