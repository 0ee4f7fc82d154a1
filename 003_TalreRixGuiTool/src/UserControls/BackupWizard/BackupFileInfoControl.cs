/*
 * A WinForms user control that shows one backup storage's server instance, database, encryption
 * and compression options, and a read-only grid of its revisions. The constructor builds the
 * layout. Init then fills the labels and rebuilds the grid rows. GetOptionsText turns the
 * storage's chain flags into the options text.
 */
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvteRio.Windows.iGridLib;
using TalreRix.SharedTypes.Storage;

namespace TalreRix.GuiTool.UserControls.BackupWizard
{
    public class BackupFileInfoControl : UserControl
    {
        #region Const

        /// <summary>
        /// Indexes of the four columns in the order they are added to gridRevisions; Init writes
        /// cells 1 to 3 and leaves cell 0 empty.
        /// </summary>
        const int I_COL_CHECK = 0;
        const int I_COL_DATE = 1;
        const int I_COL_BACKUP_TYPE = 2;
        const int I_COL_SIZE = 3;

        #endregion

        #region Attributes

        private Label labelSqlServer;
        private Label labelDatabase;
        private Label labelDatabaseName;
        private Label labelSqlServerName;
        private Label labelRevisions;
        private iGrid gridRevisions;
        private iGCellStyleDesign iGCellStyleDesign1;
        private Label labelOptions;
        private Label labelOptionsValue;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Init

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
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern1 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern2 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern3 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern4 = new EvteRio.Windows.iGridLib.iGColPattern();
            this.iGCellStyleDesign1 = new EvteRio.Windows.iGridLib.iGCellStyleDesign();
            this.labelSqlServer = new System.Windows.Forms.Label();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.labelDatabaseName = new System.Windows.Forms.Label();
            this.labelSqlServerName = new System.Windows.Forms.Label();
            this.labelRevisions = new System.Windows.Forms.Label();
            this.gridRevisions = new EvteRio.Windows.iGridLib.iGrid();
            this.labelOptions = new System.Windows.Forms.Label();
            this.labelOptionsValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // iGCellStyleDesign1
            //
            this.iGCellStyleDesign1.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.TopRight;
            //
            // labelSqlServer
            //
            this.labelSqlServer.AutoSize = true;
            this.labelSqlServer.Location = new System.Drawing.Point(3, 5);
            this.labelSqlServer.Name = "labelSqlServer";
            this.labelSqlServer.Size = new System.Drawing.Size(43, 13);
            this.labelSqlServer.TabIndex = 9;
            this.labelSqlServer.Text = "Server:";
            //
            // labelDatabase
            //
            this.labelDatabase.AutoSize = true;
            this.labelDatabase.Location = new System.Drawing.Point(3, 23);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Size = new System.Drawing.Size(57, 13);
            this.labelDatabase.TabIndex = 11;
            this.labelDatabase.Text = "Database:";
            //
            // labelDatabaseName
            //
            this.labelDatabaseName.AutoEllipsis = true;
            this.labelDatabaseName.AutoSize = true;
            this.labelDatabaseName.Location = new System.Drawing.Point(72, 23);
            this.labelDatabaseName.Name = "labelDatabaseName";
            this.labelDatabaseName.Size = new System.Drawing.Size(0, 13);
            this.labelDatabaseName.TabIndex = 12;
            //
            // labelSqlServerName
            //
            this.labelSqlServerName.AutoEllipsis = true;
            this.labelSqlServerName.AutoSize = true;
            this.labelSqlServerName.Location = new System.Drawing.Point(72, 5);
            this.labelSqlServerName.Name = "labelSqlServerName";
            this.labelSqlServerName.Size = new System.Drawing.Size(0, 13);
            this.labelSqlServerName.TabIndex = 10;
            //
            // labelRevisions
            //
            this.labelRevisions.AutoSize = true;
            this.labelRevisions.Location = new System.Drawing.Point(4, 69);
            this.labelRevisions.Name = "labelRevisions";
            this.labelRevisions.Size = new System.Drawing.Size(56, 13);
            this.labelRevisions.TabIndex = 13;
            this.labelRevisions.Text = "&Revisions:";
            //
            // gridRevisions
            //
            this.gridRevisions.BeginUpdate();
            this.gridRevisions.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | (AnchorStyles.Left | AnchorStyles.Right)));
            this.gridRevisions.AutoResizeCols = true;
            this.gridRevisions.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Flat;
            iGColPattern1.AllowMoving = false;
            iGColPattern1.AllowSizing = false;
            iGColPattern1.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            iGColPattern1.SortType = EvteRio.Windows.iGridLib.iGSortType.Auto;
            iGColPattern1.Width = 20;
            iGColPattern2.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            iGColPattern2.SortType = EvteRio.Windows.iGridLib.iGSortType.Auto;
            iGColPattern2.Text = "Date";
            iGColPattern2.Width = 116;
            iGColPattern3.Key = "BackupType";
            iGColPattern3.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            iGColPattern3.SortType = EvteRio.Windows.iGridLib.iGSortType.Auto;
            iGColPattern3.Text = "Backup Type";
            iGColPattern3.Width = 116;
            iGColPattern4.CellStyle = this.iGCellStyleDesign1;
            iGColPattern4.Key = "Size";
            iGColPattern4.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            iGColPattern4.SortType = EvteRio.Windows.iGridLib.iGSortType.Auto;
            iGColPattern4.Text = "Uncompressed size";
            iGColPattern4.Width = 109;
            this.gridRevisions.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
            iGColPattern1,
            iGColPattern2,
            iGColPattern3,
            iGColPattern4});
            this.gridRevisions.GridLines.VerticalLastCol = new EvteRio.Windows.iGridLib.iGPenStyle(System.Drawing.SystemColors.ControlDark, 0, System.Drawing.Drawing2D.DashStyle.Solid);
            this.gridRevisions.Header.Appearance  = EvteRio.Windows.iGridLib.iGControlPaintAppearance.Raised;
            this.gridRevisions.Header.Height = 20;
            this.gridRevisions.Location = new System.Drawing.Point(0, 85);
            this.gridRevisions.Name = "gridRevisions";
            this.gridRevisions.ReadOnly = true;
            this.gridRevisions.Size = new System.Drawing.Size(363, 151);
            this.gridRevisions.TabIndex = 14;
            this.gridRevisions.EndUpdate();
            //
            // labelOptions
            //
            this.labelOptions.AutoSize = true;
            this.labelOptions.Location = new System.Drawing.Point(3, 41);
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Size = new System.Drawing.Size(48, 13);
            this.labelOptions.TabIndex = 15;
            this.labelOptions.Text = "Options:";
            //
            // labelOptionsValue
            //
            this.labelOptionsValue.AutoEllipsis = true;
            this.labelOptionsValue.AutoSize = true;
            this.labelOptionsValue.Location = new System.Drawing.Point(72, 41);
            this.labelOptionsValue.Name = "labelOptionsValue";
            this.labelOptionsValue.Size = new System.Drawing.Size(0, 13);
            this.labelOptionsValue.TabIndex = 16;
            //
            // BackupFileInfoControl
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelOptions);
            this.Controls.Add(this.labelOptionsValue);
            this.Controls.Add(this.labelRevisions);
            this.Controls.Add(this.gridRevisions);
            this.Controls.Add(this.labelSqlServer);
            this.Controls.Add(this.labelDatabase);
            this.Controls.Add(this.labelDatabaseName);
            this.Controls.Add(this.labelSqlServerName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "BackupFileInfoControl";
            this.Size = new System.Drawing.Size(363, 237);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public BackupFileInfoControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

		public void Init(TransStorageInfo storageInfo, SmallRevInfo[] revisions)
		{
			this.labelSqlServerName.Text = storageInfo.Instance;
			this.labelDatabaseName.Text = storageInfo.Database;
			this.labelOptionsValue.Text = this.GetOptionsText(storageInfo.ChainNodes);
			// Clearing first makes a repeated Init replace the rows instead of appending to them.
			this.gridRevisions.Rows.Clear();
			// Walks the array backwards, so the last element becomes the top row; with three
			// revisions the rows show revisions[2], [1], [0].
			int num = revisions.Length - 1;
			while (num >= 0)
			{
				SmallRevInfo smallRevInfo = revisions[num];
				iGRow iGRow = this.gridRevisions.Rows.Add();
				// The creation time is stored in UTC and is converted to local time before
				// formatting.
				iGRow.Cells[1].Value = DataFormater.GetFormatDate(smallRevInfo.DateCreatedUtc.ToLocalTime());
				iGRow.Cells[2].Value = StorageSharedEnumConvertor.RevBackupTypeToString(smallRevInfo.BackupType);
				iGRow.Cells[3].Value = DataFormater.GetFormatSize(smallRevInfo.BackupSize);
				num--;
			}
		}

		private string GetOptionsText(StorageChainNodes chainNode)
		{
			string text = string.Empty;
			// Each flag is tested separately; Encryption set without Compression gives "encrypted,
			// not compressed".
			if ((chainNode & StorageChainNodes.Encryption) != 0)
			{
				text += "encrypted";
			}
			else
			{
				text += "not encrypted";
			}

			text += ", ";

			if ((chainNode & StorageChainNodes.Compression) != 0)
			{
				text += "compressed";
			}
			else
			{
				text += "not compressed";
			}

			return text;
		}
        #endregion
    }
}
