/*
 * Lets the user type a network path, with a fixed resource note shown at the bottom of the
 * control. SelectedPath returns the typed text with surrounding whitespace removed, so a blank
 * entry yields an empty string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UserControls.General;
using Resource = TalreRix.GuiTool.Properties.Resources;

namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
  public class NetworkPathControl : UserControl
  {
    private TextBox textNetworkPath;
    private Label labelNetwork;
    private SimpleInformer informer;
    private System.ComponentModel.IContainer components = null;

    public NetworkPathControl()
    {
      InitializeComponent();
    }

    public string SelectedPath
    {
      get { return textNetworkPath.Text.Trim(); }
    }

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkPathControl));
      this.textNetworkPath = new TextBox();
      this.labelNetwork = new Label();
      this.informer = new SimpleInformer();
      this.SuspendLayout();
      // 
      // textNetworkPath
      // 
      this.textNetworkPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textNetworkPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      this.textNetworkPath.Location = new Point(3, 16);
      this.textNetworkPath.Name = "textNetworkPath";
      this.textNetworkPath.Size = new Size(363, 20);
      this.textNetworkPath.TabIndex = 5;
      // 
      // labelNetwork
      // 
      this.labelNetwork.AutoSize = true;
      this.labelNetwork.Location = new Point(0, 0);
      this.labelNetwork.Name = "labelNetwork";
      this.labelNetwork.Size = new Size(74, 13);
      this.labelNetwork.TabIndex = 4;
      this.labelNetwork.Text = "Network path:";
      // 
      // informer
      // 
      this.informer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.informer.BackColor = SystemColors.Info;
      this.informer.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.informer.InfoText = resources.GetString("informer.InfoText");
      this.informer.Location = new Point(3, 294);
      this.informer.Name = "informer";
      this.informer.Size = new Size(363, 96);
      this.informer.TabIndex = 3;
      // 
      // NetworkPathControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.textNetworkPath);
      this.Controls.Add(this.labelNetwork);
      this.Controls.Add(this.informer);
      this.Name = "NetworkPathControl";
      this.Size = new Size(369, 393);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
