using System.ComponentModel;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Forms.UploadProviders
{
    partial class UploadProvidersForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.bevelBottom = new System.Windows.Forms.GroupBox();
            this.listTargetUploadLocations = new TalreRix.GuiTool.Forms.UploadProviders.TargetUploadLocationsList();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.waitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
            this.labelAgent = new System.Windows.Forms.Label();
            this.comboAgents = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(357, 447);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(276, 447);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // bevelBottom
            // 
            this.bevelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bevelBottom.Location = new System.Drawing.Point(-16, 428);
            this.bevelBottom.Name = "bevelBottom";
            this.bevelBottom.Size = new System.Drawing.Size(467, 6);
            this.bevelBottom.TabIndex = 22;
            this.bevelBottom.TabStop = false;
            // 
            // listTargetUploadLocations
            // 
            this.listTargetUploadLocations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listTargetUploadLocations.BorderVisible = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listTargetUploadLocations.Location = new System.Drawing.Point(12, 49);
            this.listTargetUploadLocations.Name = "listTargetUploadLocations";
            this.listTargetUploadLocations.SelectedIndex = -1;
            this.listTargetUploadLocations.Size = new System.Drawing.Size(420, 339);
            this.listTargetUploadLocations.TabIndex = 4;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(12, 394);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(96, 23);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "&Add Server";
            this.buttonAdd.UseVisualStyleBackColor = true;
            // 
            // labelAgent
            // 
            this.labelAgent.AutoSize = true;
            this.labelAgent.Location = new System.Drawing.Point(12, 17);
            this.labelAgent.Name = "labelAgent";
            this.labelAgent.Size = new System.Drawing.Size(43, 13);
            this.labelAgent.TabIndex = 2;
            this.labelAgent.Text = "&Server:";
            // 
            // comboAgents
            // 
            this.comboAgents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAgents.FormattingEnabled = true;
            this.comboAgents.Location = new System.Drawing.Point(61, 14);
            this.comboAgents.Name = "comboAgents";
            this.comboAgents.Size = new System.Drawing.Size(217, 21);
            this.comboAgents.TabIndex = 3;
            // 
            // UploadProvidersForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(444, 482);
            this.Controls.Add(this.comboAgents);
            this.Controls.Add(this.labelAgent);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listTargetUploadLocations);
            this.Controls.Add(this.bevelBottom);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 350);
            this.Name = "UploadProvidersForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTP Servers";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private GroupBox bevelBottom;
        private Button buttonAdd;
        private UserControls.WaitingSplash waitingSplash;
        private Label labelAgent;
        private ComboBox comboAgents;
        private TargetUploadLocationsList listTargetUploadLocations;
	}
}
