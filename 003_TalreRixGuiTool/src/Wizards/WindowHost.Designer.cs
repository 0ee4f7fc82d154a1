namespace TalreRix.GuiTool.Wizards
{
    partial class WindowHost
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.wizardHeader = new TalreRix.GuiTool.UserControls.WizardHeaderControl();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.buttonSpecial = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelBody = new System.Windows.Forms.Panel();
            this.waitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
            this.panelNavigation.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardHeader
            // 
            this.wizardHeader.BackColor = System.Drawing.SystemColors.Window;
            this.wizardHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizardHeader.Location = new System.Drawing.Point(0, 0);
            this.wizardHeader.MinimumSize = new System.Drawing.Size(0, 60);
            this.wizardHeader.Name = "wizardHeader";
            this.wizardHeader.Size = new System.Drawing.Size(640, 65);
            this.wizardHeader.TabIndex = 0;
            this.wizardHeader.TabStop = false;
            // 
            // panelNavigation
            // 
            this.panelNavigation.Controls.Add(this.labelSeparator);
            this.panelNavigation.Controls.Add(this.buttonSpecial);
            this.panelNavigation.Controls.Add(this.buttonBack);
            this.panelNavigation.Controls.Add(this.buttonNext);
            this.panelNavigation.Controls.Add(this.buttonCancel);
            this.panelNavigation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelNavigation.Location = new System.Drawing.Point(0, 405);
            this.panelNavigation.Name = "panelNavigation";
            this.panelNavigation.Size = new System.Drawing.Size(640, 55);
            this.panelNavigation.TabIndex = 2;
            // 
            // labelSeparator
            // 
            this.labelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSeparator.Location = new System.Drawing.Point(-5, 0);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(4490, 2);
            this.labelSeparator.TabIndex = 0;
            // 
            // buttonSpecial
            // 
            this.buttonSpecial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSpecial.AutoSize = true;
            this.buttonSpecial.Location = new System.Drawing.Point(15, 17);
            this.buttonSpecial.Name = "buttonSpecial";
            this.buttonSpecial.Size = new System.Drawing.Size(75, 23);
            this.buttonSpecial.TabIndex = 4;
            this.buttonSpecial.UseVisualStyleBackColor = true;
            this.buttonSpecial.Visible = false;
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBack.Location = new System.Drawing.Point(389, 17);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(75, 23);
            this.buttonBack.TabIndex = 1;
            this.buttonBack.Text = "&Back";
            this.buttonBack.UseVisualStyleBackColor = true;
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.Location = new System.Drawing.Point(470, 17);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = "&Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(551, 17);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelBody
            // 
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 65);
            this.panelBody.Name = "panelBody";
            this.panelBody.Padding = new System.Windows.Forms.Padding(15);
            this.panelBody.Size = new System.Drawing.Size(640, 340);
            this.panelBody.TabIndex = 1;
            // 
            // WindowHost
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 460);
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.panelNavigation);
            this.Controls.Add(this.wizardHeader);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "WindowHost";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WindowHost";
            this.panelNavigation.ResumeLayout(false);
            this.panelNavigation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TalreRix.GuiTool.UserControls.WizardHeaderControl wizardHeader;
        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.Button buttonSpecial;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelBody;
        private TalreRix.GuiTool.UserControls.WaitingSplash waitingSplash;
    }
}
