#if STORAGES

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using EvteRio.Windows.iGridLib;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Forms
{

	/// <summary>
	/// Checks cloud storages speed form.
	/// </summary>
    internal class StorageSpeedTestForm : Form
	{
		#region Constants

		/// <summary>
		/// Image index for "Progress" status.
		/// </summary>
		private const Int32 I_IMAGE_PROGRESS = 0;
		
		/// <summary>
		/// Image index for "Completed" status.
		/// </summary>
		private const Int32 I_IMAGE_COMPLETED = 1;

		// Columns
		private const String S_STATUS_COL = "Status";
		private const String S_STORAGE_COL = "Storage";
		private const String S_UPLOAD_SPEED_COL = "Upload";
		private const String S_DOWNLOAD_SPEED_COL = "Download";
		#endregion

		#region Fields

		private readonly Boolean             _AutoClose;
		private readonly ISpeedTestWrapper   _executor;
		private Int32        _CurrentIndex;
		private Boolean      _WasAborted;
		private Thread       _TestThread;

		#endregion

		#region Designer fields

		private IContainer components;
		internal iGrid gridTest;
		private iGCellStyleDesign iGCellStyleDesign1;
		private ImageList imageList;
		private Button buttonClose;
		private System.Windows.Forms.Timer timer;
		private PictureBox pbProgress;

		#endregion

		#region Constructor / Dispose

		/// <summary>
		/// Initialize new instance of the <see cref="StorageSpeedTestForm"/>.
		/// </summary>
		/// <param name="executor">Runs the speed test for a storage.</param>
		/// <param name="autoClose">Auto close after completing tests.</param>
		/// <param name="storages">Storages to check.</param>
        public StorageSpeedTestForm(ISpeedTestWrapper executor, Boolean autoClose, params CloudStorageInfo[] storages)
		{
			_AutoClose = autoClose;
		    _executor = executor;

			InitializeComponent();
            
		    FillStorages(storages);

		    LinkHandlers();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed.</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Link events handlers to the form items.
		/// </summary>
		private void LinkHandlers()
		{
			Shown += (s, e) => StartSpeedTest();
            timer.Tick += (s, e) =>
			{
				if (_AutoClose && (_TestThread == null || !_TestThread.IsAlive))
				{
					Close();
				}
			};
		    FormClosing += StorageSpeedTestForm_FormClosing;
		}

		void StorageSpeedTestForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_TestThread != null && _TestThread.IsAlive)
			{
                var res = MsgBox.ShowYesNo(this, "Do you want to cancel the speed test?");
				if (res == DialogResult.No)
				{
					e.Cancel = true;
				}
				else
				{
					_WasAborted = true;
				}
			}
			
		}
        #endregion

		#region Designer

		/// <summary>
		/// Creates and lays out the form controls.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var statusColPattern = new iGColPattern();
			var storageColPattern = new iGColPattern();
			var uploadColPattern = new iGColPattern();
			var downloadColPattern = new iGColPattern();
			var resources = new ComponentResourceManager(typeof(StorageSpeedTestForm));
			iGCellStyleDesign1 = new iGCellStyleDesign();
			gridTest = new iGrid();
			imageList = new ImageList(components);
			buttonClose = new Button();
			timer = new System.Windows.Forms.Timer(components);
			pbProgress = new PictureBox();
			((ISupportInitialize)(pbProgress)).BeginInit();
			SuspendLayout();
			// 
			// iGCellStyleDesign1
			// 
			iGCellStyleDesign1.TextAlign = iGContentAlignment.TopRight;
			// 
			// gridTest
			// 
			gridTest.BeginUpdate();
			gridTest.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gridTest.AutoResizeCols = true;
			gridTest.BorderStyle = iGBorderStyle.Sunken;
			statusColPattern.AllowMoving = false;
			statusColPattern.AllowSizing = false;
			statusColPattern.Key = S_STATUS_COL;
			statusColPattern.Width = 18;
			storageColPattern.AllowMoving = false;
			storageColPattern.Key = S_STORAGE_COL;
			storageColPattern.Text = "Storage";
			storageColPattern.Width = 284;
			uploadColPattern.AllowMoving = false;
			uploadColPattern.AllowSizing = false;
			uploadColPattern.CellStyle = iGCellStyleDesign1;
			uploadColPattern.Key = S_UPLOAD_SPEED_COL;
			uploadColPattern.Text = "Upload Speed";
			uploadColPattern.Width = 93;
			downloadColPattern.AllowMoving = false;
			downloadColPattern.AllowSizing = false;
			downloadColPattern.CellStyle = iGCellStyleDesign1;
			downloadColPattern.Key = S_DOWNLOAD_SPEED_COL;
			downloadColPattern.Text = "Download Speed";
			downloadColPattern.Width = 100;
			gridTest.Cols.AddRange(new iGColPattern[] { statusColPattern, storageColPattern, uploadColPattern, downloadColPattern });
			gridTest.DefaultRow.Height = 18;
			gridTest.GridLines.VerticalLastCol = new iGPenStyle(SystemColors.ControlDark, 0, System.Drawing.Drawing2D.DashStyle.Solid);
			gridTest.Header.Appearance = iGControlPaintAppearance.StyleFlat;
			gridTest.Header.Height = 17;
			gridTest.Header.HotTracking = false;
			gridTest.Header.UseXPStyles = false;
			gridTest.ImageList = imageList;
			gridTest.Location = new Point(12, 12);
			gridTest.Name = "gridTest";
			gridTest.ReadOnly = true;
			gridTest.Size = new Size(497, 299);
			gridTest.TabIndex = 3;
			gridTest.EndUpdate();
			// 
			// imageList
			// 
			imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			imageList.TransparentColor = Color.Transparent;
			imageList.Images.SetKeyName(0, "recycle.png");
			imageList.Images.SetKeyName(1, "check.png");
			imageList.Images.SetKeyName(2, "progress.gif");
			imageList.Images.SetKeyName(3, "media_play.png");
			// 
			// buttonClose
			// 
			buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(434, 317);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new Size(75, 23);
			buttonClose.TabIndex = 5;
			buttonClose.Text = "Close";
			buttonClose.UseVisualStyleBackColor = true;
			// 
			// timer
			// 
			timer.Interval = 500;
			// 
			// pbProgress
			// 
			pbProgress.Image = Properties.Resources.progress;
			pbProgress.Location = new Point(12, 324);
			pbProgress.Name = "pbProgress";
			pbProgress.Size = new Size(16, 16);
			pbProgress.SizeMode = PictureBoxSizeMode.AutoSize;
			pbProgress.TabIndex = 6;
			pbProgress.TabStop = false;
			// 
			// StorageSpeedTestForm
			// 
			AutoScaleMode = AutoScaleMode.Inherit;
			CancelButton = buttonClose;
			ClientSize = new Size(521, 352);
			Controls.Add(pbProgress);
			Controls.Add(buttonClose);
			Controls.Add(gridTest);
			DoubleBuffered = true;
			Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "StorageSpeedTestForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Speed Test";
			((ISupportInitialize)(pbProgress)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

        #region Private methods

        /// <summary>
        /// Fills the grid with a row for each storage.
        /// </summary>
        /// <param name="storages">Storages to show.</param>
        private void FillStorages(CloudStorageInfo[] storages)
        {
            if (storages == null) return;

            gridTest.Rows.Clear();

            foreach (var storage in storages)
            {
                var row = gridTest.Rows.Add();
                UpdateRow(row, storage, true);
            }
        }

        /// <summary>
        /// Shows the storage name and speeds in the row.
        /// </summary>
        /// <param name="row">Row to update.</param>
        /// <param name="storage">Storage shown in the row.</param>
        /// <param name="resetSpeed">Show speeds as not available.</param>
        private void UpdateRow(iGRow row, CloudStorageInfo storage, Boolean resetSpeed)
        {
            row.Cells[S_STORAGE_COL].Value = storage.Name;
            row.Cells[S_UPLOAD_SPEED_COL].Value = storage.UploadSpeed > 0 && !resetSpeed ? DataFormater.GetFormatSize((Int64)storage.UploadSpeed) + "/s" : "N/A";
            row.Cells[S_DOWNLOAD_SPEED_COL].Value = storage.DownloadSpeed > 0 && !resetSpeed ? DataFormater.GetFormatSize((Int64)storage.DownloadSpeed) + "/s" : "N/A"; 

            row.Tag = storage;
        }

		/// <summary>
		/// Starts speed test.
		/// </summary>
		private void StartSpeedTest()
		{
		    List<CloudStorageInfo> storages = new List<CloudStorageInfo>();

            foreach (iGRow row in gridTest.Rows)
			{
                storages.Add(row.Tag as CloudStorageInfo);
			}

			pbProgress.Left = gridTest.Left + 1;
            pbProgress.Top = gridTest.Top + gridTest.Header.Height + 1;
			
			_TestThread = ThreadWorker.CreateBackgroundThread(()=>TestFunc(storages));
			timer.Start();
			_TestThread.Start();
		}

		/// <summary>
		/// Tests speed and updates internal values.
		/// </summary>
		/// <param name="storages">Array of all storages.</param>
		private void TestFunc(List<CloudStorageInfo> storages)
		{
			try
			{
				for (var i = 0; i < storages.Count; i++)
				{
					if (_WasAborted) return;
					
					_CurrentIndex = i;

                    var oStorage = storages[i];
					ThreadGuiWorker.Invoke(this, () => StartTest(i));
                    String sError;
                    try
                    {
                        sError = _executor.RunSpeedTest(oStorage);
                    }
                    catch (Exception ex)
                    {
                        sError = ex.Message;
                    }

					if (!String.IsNullOrEmpty(sError))
					{
						ThreadGuiWorker.Invoke(this, () => TestFailed(sError));
						continue;
					}

					ThreadGuiWorker.Invoke(this, () => TestCompleted(i, oStorage));
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Starts next item test.
		/// </summary>
		/// <param name="index">Row index to start test.</param>
		private void StartTest(Int32 index)
		{
			gridTest.Rows[index].Cells[S_STATUS_COL].ImageIndex = I_IMAGE_PROGRESS;
            pbProgress.Visible = true;

            if (index > 0)
                pbProgress.Top += gridTest.DefaultRow.Height;
		}

		/// <summary>
		/// Shows error message and stops tests.
		/// </summary>
		/// <param name="error">Error message to show.</param>
		private void TestFailed(String error)
		{
            pbProgress.Visible = false;
			gridTest.Rows[_CurrentIndex].Cells[S_STATUS_COL].ImageIndex = -1;
			MsgBox.ShowError(this, error);
		}

		/// <summary>
		/// Test successfully completed, updates internal values.
		/// </summary>
		/// <param name="index">Row index to update.</param>
		/// <param name="storageInfo">CloudStorageInfo value to get speed.</param>
		private void TestCompleted(Int32 index, CloudStorageInfo storageInfo)
		{
            pbProgress.Visible = false;
			var row = gridTest.Rows[index];
			var info = row.Tag as CloudStorageInfo;

			info.UploadSpeed = storageInfo.UploadSpeed;
			info.DownloadSpeed = storageInfo.DownloadSpeed;

			gridTest.Rows[index].Cells[S_STATUS_COL].ImageIndex = I_IMAGE_COMPLETED;
			UpdateRow(row, info, false);
		}

		#endregion
	}

}
#endif
