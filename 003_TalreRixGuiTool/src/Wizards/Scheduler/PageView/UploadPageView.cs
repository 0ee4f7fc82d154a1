using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	/// <summary>
	/// Where the schedule's backups are uploaded; the plan may allow none.
	/// </summary>
	internal class UploadPageView : UserControl
	{
		private Label labelInfo;

		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// labelInfo
			//
			this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(470, 60);
			//
			// UploadPageView
			//
			this.Controls.Add(this.labelInfo);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "UploadPageView";
			this.Size = new System.Drawing.Size(470, 306);
			this.ResumeLayout(false);
		}

		public UploadPageView()
		{
			InitializeComponent();
		}

		public string InfoText
		{
			set { labelInfo.Text = value; }
		}
	}
}
