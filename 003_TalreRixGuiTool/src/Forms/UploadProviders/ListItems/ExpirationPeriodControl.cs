/*
 * Edits a retention setting either as a number of days or as a number of backupsets to keep; Init
 * chooses the mode and shows only the matching one of two panels that fill the same area. Changes
 * in either spin box are raised as this control's ValueChanged. GetDays turns a backupset count
 * into days by multiplying it by the backupset length given to Init, so Init must be called before
 * the getters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TalreRix.GuiTool.UserControls.General;

namespace TalreRix.GuiTool.Forms.UploadProviders.ListItems
{
	public class ExpirationPeriodControl : System.Windows.Forms.UserControl
	{
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// True for days mode. The backupset length is in days and is at least 1 after Init; before
        /// Init it is 0, so GetDays would return 0.
        /// </summary>
        private bool _DisplayDays;
        private int _BackupSetLength;
        private LabelInfo labelExpireMeasure;
        private System.Windows.Forms.NumericUpDown upDownExpire;
        private System.Windows.Forms.Label labelExpire;
        private System.Windows.Forms.Panel panelDays;
        private System.Windows.Forms.Panel panelBackupsets;
        private System.Windows.Forms.Label labelStoreLast;
        private System.Windows.Forms.NumericUpDown upDownBackupsetCount;
        private LabelInfo labelBackupsets;
        private System.ComponentModel.IContainer components;

		public string ExpireDaysTooltip
		{
			get { return labelExpireMeasure.Tooltip; }
			set { labelExpireMeasure.Tooltip = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.labelExpireMeasure = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            this.upDownExpire = new System.Windows.Forms.NumericUpDown();
            this.labelExpire = new System.Windows.Forms.Label();
            this.panelDays = new System.Windows.Forms.Panel();
            this.panelBackupsets = new System.Windows.Forms.Panel();
            this.labelStoreLast = new System.Windows.Forms.Label();
            this.upDownBackupsetCount = new System.Windows.Forms.NumericUpDown();
            this.labelBackupsets = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            ((System.ComponentModel.ISupportInitialize)(this.upDownExpire)).BeginInit();
            this.panelDays.SuspendLayout();
            this.panelBackupsets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownBackupsetCount)).BeginInit();
            this.SuspendLayout();
            // 
            // labelExpireMeasure
            // 
            this.labelExpireMeasure.AutoSize = true;
            this.labelExpireMeasure.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelExpireMeasure.Caption = "days";
            this.labelExpireMeasure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelExpireMeasure.Location = new System.Drawing.Point(127, 3);
            this.labelExpireMeasure.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelExpireMeasure.Name = "labelExpireMeasure";
            this.labelExpireMeasure.Size = new System.Drawing.Size(46, 16);
            this.labelExpireMeasure.TabIndex = 22;
            this.labelExpireMeasure.TabStop = false;
            this.labelExpireMeasure.Tooltip = null;
            // 
            // upDownExpire
            // 
            this.upDownExpire.Location = new System.Drawing.Point(71, 1);
            this.upDownExpire.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upDownExpire.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownExpire.Name = "textExpire";
            this.upDownExpire.Size = new System.Drawing.Size(50, 21);
            this.upDownExpire.TabIndex = 21;
            this.upDownExpire.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.upDownExpire.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelExpire
            // 
            this.labelExpire.AutoSize = true;
            this.labelExpire.Location = new System.Drawing.Point(3, 3);
            this.labelExpire.Name = "labelExpire";
            this.labelExpire.Size = new System.Drawing.Size(64, 13);
            this.labelExpire.TabIndex = 20;
            this.labelExpire.Text = "E&xpire after";
            // 
            // panelDays
            // 
            this.panelDays.Controls.Add(this.labelExpire);
            this.panelDays.Controls.Add(this.upDownExpire);
            this.panelDays.Controls.Add(this.labelExpireMeasure);
            this.panelDays.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDays.Location = new System.Drawing.Point(0, 0);
            this.panelDays.Name = "panelDays";
            this.panelDays.Size = new System.Drawing.Size(185, 23);
            this.panelDays.TabIndex = 23;
            // 
            // panelBackupsets
            // 
            this.panelBackupsets.Controls.Add(this.labelStoreLast);
            this.panelBackupsets.Controls.Add(this.upDownBackupsetCount);
            this.panelBackupsets.Controls.Add(this.labelBackupsets);
            this.panelBackupsets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBackupsets.Location = new System.Drawing.Point(0, 0);
            this.panelBackupsets.Name = "panelBackupsets";
            this.panelBackupsets.Size = new System.Drawing.Size(185, 23);
            this.panelBackupsets.TabIndex = 24;
            // 
            // labelStoreLast
            // 
            this.labelStoreLast.AutoSize = true;
            this.labelStoreLast.Location = new System.Drawing.Point(3, 3);
            this.labelStoreLast.Name = "labelStoreLast";
            this.labelStoreLast.Size = new System.Drawing.Size(53, 13);
            this.labelStoreLast.TabIndex = 20;
            this.labelStoreLast.Text = "Store last";
            // 
            // upDownBackupsetCount
            // 
            this.upDownBackupsetCount.Location = new System.Drawing.Point(58, 1);
            this.upDownBackupsetCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upDownBackupsetCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownBackupsetCount.Name = "upDownBackupsetCount";
            this.upDownBackupsetCount.Size = new System.Drawing.Size(41, 21);
            this.upDownBackupsetCount.TabIndex = 21;
            this.upDownBackupsetCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.upDownBackupsetCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelBackupsets
            // 
            this.labelBackupsets.AutoSize = true;
            this.labelBackupsets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelBackupsets.Caption = "backupsets";
            this.labelBackupsets.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBackupsets.Location = new System.Drawing.Point(105, 3);
            this.labelBackupsets.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelBackupsets.Name = "labelBackupsets";
            this.labelBackupsets.Size = new System.Drawing.Size(77, 16);
            this.labelBackupsets.TabIndex = 22;
            this.labelBackupsets.TabStop = false;
            this.labelBackupsets.Tooltip = null;
            // 
            // ExpirationPeriodControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelBackupsets);
            this.Controls.Add(this.panelDays);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ExpirationPeriodControl";
            this.Size = new System.Drawing.Size(185, 23);
            ((System.ComponentModel.ISupportInitialize)(this.upDownExpire)).EndInit();
            this.panelDays.ResumeLayout(false);
            this.panelDays.PerformLayout();
            this.panelBackupsets.ResumeLayout(false);
            this.panelBackupsets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownBackupsetCount)).EndInit();
            this.ResumeLayout(false);

		}

		public ExpirationPeriodControl()
		{
			InitializeComponent();

            LinkHandlers();
            labelBackupsets.Tooltip = "Automatically delete backupsets older than specified.";
		}

        private void LinkHandlers()
        {
            upDownBackupsetCount.ValueChanged += upDown_ValueChanged;
            upDownExpire.ValueChanged += upDown_ValueChanged;
        }

        /// <summary>
        /// Relays both spin boxes' changes as a single event with this control as the sender.
        /// </summary>
        private void upDown_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A length of zero or less becomes 1. The count goes straight into a NumericUpDown limited
        /// to 1 to 1000, so an out-of-range count throws. Setting the value can raise ValueChanged
        /// during Init.
        /// </summary>
        public void Init(bool displayDays, int count, int length)
        {
            _DisplayDays = displayDays;
            _BackupSetLength = length > 0 ? length : 1;
            panelBackupsets.Visible = !_DisplayDays;
            panelDays.Visible = _DisplayDays;
            if (_DisplayDays)
            {
                upDownExpire.Value = count;
            }
            else
            {
                upDownBackupsetCount.Value = count;
            }
        }

        /// <summary>
        /// In backupset mode, 3 backupsets of length 7 give 21 days.
        /// </summary>
        public int GetDays()
        {
            if (_DisplayDays)
            {
                return Convert.ToInt32(upDownExpire.Value);
            }
            return Convert.ToInt32(upDownBackupsetCount.Value) * _BackupSetLength;
        }

        /// <summary>
        /// Returns 0 in days mode, where no backupset count applies.
        /// </summary>
        public int GetStoredBackupsetCount()
        {
            if (_DisplayDays)
            {
                return 0;
            }
            return Convert.ToInt32(upDownBackupsetCount.Value);
        }
	}
}
