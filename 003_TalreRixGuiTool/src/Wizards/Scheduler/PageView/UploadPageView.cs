/*
 * Lists the agent's upload locations with check boxes. A box is checked when the location's Id is
 * in UploadLocationIds, and that Id list is updated as checks change. Each entry shows the
 * location's summary, or its type name when no task data can be built for it.
 */
using System.Linq;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	/// <summary>
	/// The agent's upload locations; the checked ones get the schedule's backups. The plan may
	/// allow none.
	/// </summary>
	internal class UploadPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private Label labelInfo;
		private CheckedListBox listLocations;

		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.listLocations = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			//
			// labelInfo
			//
			this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(470, 40);
			//
			// listLocations
			//
			this.listLocations.CheckOnClick = true;
			this.listLocations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listLocations.Name = "listLocations";
			this.listLocations.TabIndex = 0;
			//
			// UploadPageView
			//
			this.Controls.Add(this.listLocations);
			this.Controls.Add(this.labelInfo);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "UploadPageView";
			this.Size = new System.Drawing.Size(470, 306);
			this.ResumeLayout(false);
		}

		public UploadPageView(ScheduleWizardData data)
		{
			InitializeComponent();
			_Data = data;
			listLocations.ItemCheck += (s, e) =>
			{
				// Item indexes match UploadLocations because UpdateView adds exactly one item per
				// location, in the same order.
				int id = _Data.UploadLocations[e.Index].Id;
				// Removing the Id first keeps it from being added twice.
				_Data.UploadLocationIds.Remove(id);
				if (e.NewValue == CheckState.Checked)
					_Data.UploadLocationIds.Add(id);
			};
		}

		/// <param name="canUpload">The plan allows uploads: the list can be changed.</param>
		public void UpdateView(string info, bool canUpload)
		{
			labelInfo.Text = info;
			listLocations.Items.Clear();
			foreach (var location in _Data.UploadLocations)
			{
				var task = BaseUploadTaskInfo.CreateDataForBackupWizard(location);
				listLocations.Items.Add(task == null ? location.Type.ToString() : task.GetSummary(), _Data.UploadLocationIds.Contains(location.Id));
			}
			// A disabled list still shows which locations are checked, but the user cannot change
			// them.
			listLocations.Enabled = canUpload;
		}
	}
}
