/*
 * Shows the restore options control as a fill-docked page over a shared RestoreOptionsData object.
 * The constructor keeps the data and builds the controls, and UpdateView later refills the control
 * from that same object.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages
{
	using System.Windows.Forms;

	internal class BasicRestoreOptionsView : UserControl
	{
		private readonly RestoreOptionsData _Data;
		private System.ComponentModel.Container components = null;
		public GuiTool.UserControls.RestoreOptionsControl restoreOptionsControl;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.restoreOptionsControl = new GuiTool.UserControls.RestoreOptionsControl();
			this.SuspendLayout();
			// 
			// restoreOptionsControl
			// 
			this.restoreOptionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.restoreOptionsControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.restoreOptionsControl.Location = new System.Drawing.Point(0, 0);
			this.restoreOptionsControl.Name = "restoreOptionsControl";
			this.restoreOptionsControl.Size = new System.Drawing.Size(593, 412);
			this.restoreOptionsControl.TabIndex = 0;
			// 
			// BasicRestoreOptionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.restoreOptionsControl);
			this.Name = "BasicRestoreOptionsPage";
			this.Size = new System.Drawing.Size(593, 412);
			this.ResumeLayout(false);

		}
		#endregion

		public BasicRestoreOptionsView(RestoreOptionsData data)
		{
			_Data = data;

			InitializeComponent();
			// Set after InitializeComponent because the control exists only from then on; this
			// page keeps the file-rename option switched off.
			restoreOptionsControl.RenameFilesOptionEnabled = false;
		}

		public void UpdateView(RestoreOptionsData restoreOptionsData)
		{
			// Reloads from the data object captured in the constructor.
			restoreOptionsControl.LoadContent(_Data);
		}
	}
}
