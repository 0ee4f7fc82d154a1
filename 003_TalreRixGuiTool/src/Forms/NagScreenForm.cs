/*
 * Shows a fixed-size dialog whose rich text and action-button caption come from a
 * NagScreenViewModel. Clicking the action button hands the form itself to the model. However the
 * form closes, the model is then asked to save its data.
 */
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.Forms.NagScreen;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Forms
{
  public class NagScreenForm : Form
  {
    private NagScreenViewModel _View;

    private Panel panelBottom;
    private Button buttonAction;
    private Button buttonClose;
    private Label labelSeparator;
    private Panel panelBody;
    private RichTextBoxEx rtbNagText;
    private System.ComponentModel.IContainer components = null;

    public NagScreenForm(NagScreenViewModel view)
    {
      InitializeComponent();

      _View = view;
      Text = AppInfo.Name;
      rtbNagText.Rtf = _View.GetNagText();
      buttonAction.Text = _View.GetActionText();
      buttonAction.Click += (s, e) => _View.ExecAction(this);
      // This runs on FormClosed, so saving happens after any close: the Close button, Escape
      // through CancelButton, the window's close box, or a close started by the model's action.
      this.FormClosed += (s, e) => _View.SaveDataToReg();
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
      this.panelBottom = new Panel();
      this.labelSeparator = new Label();
      this.buttonAction = new Button();
      this.buttonClose = new Button();
      this.panelBody = new Panel();
      this.rtbNagText = new RichTextBoxEx();
      this.panelBottom.SuspendLayout();
      this.panelBody.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelBottom
      // 
      this.panelBottom.Controls.Add(this.labelSeparator);
      this.panelBottom.Controls.Add(this.buttonAction);
      this.panelBottom.Controls.Add(this.buttonClose);
      this.panelBottom.Dock = DockStyle.Bottom;
      this.panelBottom.Location = new Point(0, 384);
      this.panelBottom.Name = "panelBottom";
      this.panelBottom.Size = new Size(584, 48);
      this.panelBottom.TabIndex = 0;
      // 
      // labelSeparator
      // 
      this.labelSeparator.BorderStyle = BorderStyle.Fixed3D;
      this.labelSeparator.Dock = DockStyle.Top;
      this.labelSeparator.Location = new Point(0, 0);
      this.labelSeparator.Name = "labelSeparator";
      this.labelSeparator.Size = new Size(584, 1);
      this.labelSeparator.TabIndex = 2;
      this.labelSeparator.Text = "label1";
      // 
      // buttonAction
      // 
      this.buttonAction.Anchor = AnchorStyles.Right;
      this.buttonAction.Location = new Point(396, 13);
      this.buttonAction.Name = "buttonAction";
      this.buttonAction.Size = new Size(92, 23);
      this.buttonAction.TabIndex = 0;
      this.buttonAction.Text = "Compare Plans";
      this.buttonAction.UseVisualStyleBackColor = true;
      // 
      // buttonClose
      // 
      this.buttonClose.Anchor = AnchorStyles.Right;
      this.buttonClose.DialogResult = DialogResult.Cancel;
      this.buttonClose.Location = new Point(494, 13);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new Size(75, 23);
      this.buttonClose.TabIndex = 1;
      this.buttonClose.Text = "Close";
      this.buttonClose.UseVisualStyleBackColor = true;
      // 
      // panelBody
      // 
      this.panelBody.BackColor = SystemColors.Window;
      this.panelBody.Controls.Add(this.rtbNagText);
      this.panelBody.Dock = DockStyle.Fill;
      this.panelBody.Location = new Point(0, 0);
      this.panelBody.Name = "panelBody";
      this.panelBody.Padding = new Padding(15);
      this.panelBody.Size = new Size(584, 384);
      this.panelBody.TabIndex = 0;
      // 
      // rtbNagText
      // 
      this.rtbNagText.BackColor = SystemColors.Window;
      this.rtbNagText.BorderStyle = BorderStyle.None;
      this.rtbNagText.Dock = DockStyle.Fill;
      this.rtbNagText.Location = new Point(15, 15);
      this.rtbNagText.Name = "rtbNagText";
      this.rtbNagText.ScrollBars = RichTextBoxScrollBars.None;
      this.rtbNagText.ShortcutsEnabled = false;
      this.rtbNagText.Size = new Size(554, 354);
      this.rtbNagText.TabIndex = 0;
      this.rtbNagText.Text = "";
      // 
      // NagScreenForm
      // 
      this.AcceptButton = this.buttonAction;
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.CancelButton = this.buttonClose;
      this.ClientSize = new Size(584, 432);
      this.Controls.Add(this.panelBody);
      this.Controls.Add(this.panelBottom);
      this.DoubleBuffered = true;
      this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "NagScreenForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "NagScreenForm";
      this.panelBottom.ResumeLayout(false);
      this.panelBody.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
