using TalreRix.GuiTool.UserControls.General;
namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
    partial class SchedulePageView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            this.panelTop = new System.Windows.Forms.Panel();
            this.topInformer = new TalreRix.GuiTool.UserControls.General.SimpleInformer();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelPlanInfo = new System.Windows.Forms.Label();
            this.panelSchedule = new System.Windows.Forms.Panel();
            this.comboDaysFrequency = new PresentationControls.CheckBoxComboBox();
            this.labelFullEvery = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.labelLogAfter = new System.Windows.Forms.Label();
            this.comboLogMeasure = new System.Windows.Forms.ComboBox();
            this.textLogFrequency = new System.Windows.Forms.TextBox();
            this.checkLog = new System.Windows.Forms.CheckBox();
            this.labelDiffAfter = new System.Windows.Forms.Label();
            this.comboDiffMeasure = new System.Windows.Forms.ComboBox();
            this.textDiffFrequency = new System.Windows.Forms.TextBox();
            this.checkDiff = new System.Windows.Forms.CheckBox();
            this.comboFullMeasure = new System.Windows.Forms.ComboBox();
            this.textFullFrequency = new System.Windows.Forms.TextBox();
            this.checkFull = new System.Windows.Forms.CheckBox();
            this.labelFull = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelSchedule.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.topInformer);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panelTop.Size = new System.Drawing.Size(453, 35);
            this.panelTop.TabIndex = 0;
            this.panelTop.Visible = false;
            // 
            // topInformer
            // 
            this.topInformer.BackColor = System.Drawing.SystemColors.Info;
            this.topInformer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.topInformer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.topInformer.InfoText = "<Info text>";
            this.topInformer.Location = new System.Drawing.Point(0, 0);
            this.topInformer.Name = "topInformer";
            this.topInformer.Size = new System.Drawing.Size(453, 25);
            this.topInformer.TabIndex = 0;
            this.topInformer.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Info;
            this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBottom.Controls.Add(this.labelPlanInfo);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 229);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(5);
            this.panelBottom.Size = new System.Drawing.Size(453, 65);
            this.panelBottom.TabIndex = 1;
            // 
            // labelPlanInfo
            // 
            this.labelPlanInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPlanInfo.Location = new System.Drawing.Point(45, 5);
            this.labelPlanInfo.Name = "labelPlanInfo";
            this.labelPlanInfo.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelPlanInfo.Size = new System.Drawing.Size(401, 53);
            this.labelPlanInfo.TabIndex = 15;
            this.labelPlanInfo.Text = "Your plan allows:";
            // 
            // panelSchedule
            // 
            this.panelSchedule.Controls.Add(this.comboDaysFrequency);
            this.panelSchedule.Controls.Add(this.labelFullEvery);
            this.panelSchedule.Controls.Add(this.dtpStartTime);
            this.panelSchedule.Controls.Add(this.labelLogAfter);
            this.panelSchedule.Controls.Add(this.comboLogMeasure);
            this.panelSchedule.Controls.Add(this.textLogFrequency);
            this.panelSchedule.Controls.Add(this.checkLog);
            this.panelSchedule.Controls.Add(this.labelDiffAfter);
            this.panelSchedule.Controls.Add(this.comboDiffMeasure);
            this.panelSchedule.Controls.Add(this.textDiffFrequency);
            this.panelSchedule.Controls.Add(this.checkDiff);
            this.panelSchedule.Controls.Add(this.comboFullMeasure);
            this.panelSchedule.Controls.Add(this.textFullFrequency);
            this.panelSchedule.Controls.Add(this.checkFull);
            this.panelSchedule.Controls.Add(this.labelFull);
            this.panelSchedule.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSchedule.Location = new System.Drawing.Point(0, 35);
            this.panelSchedule.Name = "panelSchedule";
            this.panelSchedule.Size = new System.Drawing.Size(453, 126);
            this.panelSchedule.TabIndex = 0;
            // 
            // comboDaysFrequency
            // 
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboDaysFrequency.CheckBoxProperties = checkBoxProperties1;
            this.comboDaysFrequency.DisplayMemberSingleItem = "";
            this.comboDaysFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDaysFrequency.FormattingEnabled = true;
            this.comboDaysFrequency.Location = new System.Drawing.Point(192, 0);
            this.comboDaysFrequency.Name = "comboDaysFrequency";
            this.comboDaysFrequency.Size = new System.Drawing.Size(176, 21);
            this.comboDaysFrequency.TabIndex = 3;
            // 
            // labelFullEvery
            // 
            this.labelFullEvery.AutoSize = true;
            this.labelFullEvery.Location = new System.Drawing.Point(154, 3);
            this.labelFullEvery.Name = "labelFullEvery";
            this.labelFullEvery.Size = new System.Drawing.Size(38, 13);
            this.labelFullEvery.TabIndex = 2;
            this.labelFullEvery.Text = "every ";
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.CustomFormat = "HH:mm";
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartTime.Location = new System.Drawing.Point(82, 0);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(70, 21);
            this.dtpStartTime.TabIndex = 1;
            // 
            // labelLogAfter
            // 
            this.labelLogAfter.AutoSize = true;
            this.labelLogAfter.Location = new System.Drawing.Point(353, 105);
            this.labelLogAfter.Name = "labelLogAfter";
            this.labelLogAfter.Size = new System.Drawing.Size(94, 13);
            this.labelLogAfter.TabIndex = 14;
            this.labelLogAfter.Text = "after a full backup";
            // 
            // comboLogMeasure
            // 
            this.comboLogMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLogMeasure.Enabled = false;
            this.comboLogMeasure.FormattingEnabled = true;
            this.comboLogMeasure.Location = new System.Drawing.Point(242, 102);
            this.comboLogMeasure.Name = "comboLogMeasure";
            this.comboLogMeasure.Size = new System.Drawing.Size(105, 21);
            this.comboLogMeasure.TabIndex = 13;
            // 
            // textLogFrequency
            // 
            this.textLogFrequency.Enabled = false;
            this.textLogFrequency.Location = new System.Drawing.Point(192, 102);
            this.textLogFrequency.Name = "textLogFrequency";
            this.textLogFrequency.Size = new System.Drawing.Size(44, 21);
            this.textLogFrequency.TabIndex = 12;
            // 
            // checkLog
            // 
            this.checkLog.AutoSize = true;
            this.checkLog.Location = new System.Drawing.Point(6, 104);
            this.checkLog.Name = "checkLog";
            this.checkLog.Size = new System.Drawing.Size(167, 17);
            this.checkLog.TabIndex = 11;
            this.checkLog.Text = "&Transaction log backup every";
            this.checkLog.UseVisualStyleBackColor = true;
            // 
            // labelDiffAfter
            // 
            this.labelDiffAfter.AutoSize = true;
            this.labelDiffAfter.Location = new System.Drawing.Point(353, 70);
            this.labelDiffAfter.Name = "labelDiffAfter";
            this.labelDiffAfter.Size = new System.Drawing.Size(94, 13);
            this.labelDiffAfter.TabIndex = 10;
            this.labelDiffAfter.Text = "after a full backup";
            // 
            // comboDiffMeasure
            // 
            this.comboDiffMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDiffMeasure.Enabled = false;
            this.comboDiffMeasure.FormattingEnabled = true;
            this.comboDiffMeasure.Location = new System.Drawing.Point(242, 67);
            this.comboDiffMeasure.Name = "comboDiffMeasure";
            this.comboDiffMeasure.Size = new System.Drawing.Size(105, 21);
            this.comboDiffMeasure.TabIndex = 9;
            // 
            // textDiffFrequency
            // 
            this.textDiffFrequency.Enabled = false;
            this.textDiffFrequency.Location = new System.Drawing.Point(192, 67);
            this.textDiffFrequency.Name = "textDiffFrequency";
            this.textDiffFrequency.Size = new System.Drawing.Size(44, 21);
            this.textDiffFrequency.TabIndex = 8;
            // 
            // checkDiff
            // 
            this.checkDiff.AutoSize = true;
            this.checkDiff.Location = new System.Drawing.Point(6, 69);
            this.checkDiff.Name = "checkDiff";
            this.checkDiff.Size = new System.Drawing.Size(147, 17);
            this.checkDiff.TabIndex = 7;
            this.checkDiff.Text = "&Differential backup every";
            this.checkDiff.UseVisualStyleBackColor = true;
            // 
            // comboFullMeasure
            // 
            this.comboFullMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFullMeasure.Enabled = false;
            this.comboFullMeasure.FormattingEnabled = true;
            this.comboFullMeasure.Location = new System.Drawing.Point(242, 32);
            this.comboFullMeasure.Name = "comboFullMeasure";
            this.comboFullMeasure.Size = new System.Drawing.Size(105, 21);
            this.comboFullMeasure.TabIndex = 6;
            // 
            // textFullFrequency
            // 
            this.textFullFrequency.Enabled = false;
            this.textFullFrequency.Location = new System.Drawing.Point(192, 32);
            this.textFullFrequency.Name = "textFullFrequency";
            this.textFullFrequency.Size = new System.Drawing.Size(44, 21);
            this.textFullFrequency.TabIndex = 5;
            // 
            // checkFull
            // 
            this.checkFull.AutoSize = true;
            this.checkFull.Location = new System.Drawing.Point(29, 34);
            this.checkFull.Name = "checkFull";
            this.checkFull.Size = new System.Drawing.Size(100, 17);
            this.checkFull.TabIndex = 4;
            this.checkFull.Text = "&and then every";
            this.checkFull.UseVisualStyleBackColor = true;
            // 
            // labelFull
            // 
            this.labelFull.AutoSize = true;
            this.labelFull.Location = new System.Drawing.Point(3, 3);
            this.labelFull.Name = "labelFull";
            this.labelFull.Size = new System.Drawing.Size(73, 13);
            this.labelFull.TabIndex = 0;
            this.labelFull.Text = "&Full backup at";
            // 
            // SchedulePageView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelSchedule);
            this.Controls.Add(this.panelTop);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "SchedulePageView";
            this.Size = new System.Drawing.Size(453, 294);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelSchedule.ResumeLayout(false);
            this.panelSchedule.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelSchedule;
        private System.Windows.Forms.TextBox textFullFrequency;
        private System.Windows.Forms.CheckBox checkFull;
        private System.Windows.Forms.Label labelFull;
        private System.Windows.Forms.ComboBox comboFullMeasure;
        private System.Windows.Forms.Label labelDiffAfter;
        private System.Windows.Forms.ComboBox comboDiffMeasure;
        private System.Windows.Forms.TextBox textDiffFrequency;
        private System.Windows.Forms.CheckBox checkDiff;
        private System.Windows.Forms.Label labelLogAfter;
        private System.Windows.Forms.ComboBox comboLogMeasure;
        private System.Windows.Forms.TextBox textLogFrequency;
        private System.Windows.Forms.CheckBox checkLog;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.Label labelFullEvery;
        private System.Windows.Forms.Label labelPlanInfo;
        private PresentationControls.CheckBoxComboBox comboDaysFrequency;
        private SimpleInformer topInformer;
    }
}
