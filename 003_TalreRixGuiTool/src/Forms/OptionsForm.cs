/*
 * Hosts one tab per page of an OptionsFormModel and moves load and save work onto background
 * threads. When the form is first shown, it builds the tabs, selects the start page and loads
 * settings off the UI thread. An OK close is cancelled once so the model can validate and save in
 * the background. A successful save sets _SettingsWasUpdated and closes the form again with OK,
 * and that second close is let through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Forms
{
  internal class OptionsForm : Form
  {
    /// <summary>
    /// This is set only after a successful save and only when the model has a Connection page;
    /// otherwise it stays false.
    /// </summary>
    public bool RequiredRestartAgent { get; private set; }

    /// <summary>
    /// Holds the latest load or save worker, so FormClosed can abort whichever one is still
    /// running.
    /// </summary>
    private Thread _Thread = null;
    /// <summary>
    /// Set once the save succeeds; until then, FormClosing turns every OK close into a save
    /// attempt.
    /// </summary>
    private bool _SettingsWasUpdated = false;
    private readonly AgentWrapper Agent;
    private readonly OptionsFormModel _Model = null;
    private readonly AgentOptionTab StartPageIndex;
    /// <summary>
    /// Maps a tab index to its page key. It stays null until GetSettings runs on Shown.
    /// </summary>
    private Dictionary<int, AgentOptionTab> _indexPageToEnum;

    private TabControl tabs;
    private WaitingSplash WaitingSplash;
    private SimpleInformer informer;
    private System.ComponentModel.IContainer components;
    private Button buttonOK;
    private Button buttonCancel;

    internal OptionsFormData Options
    {
      get { return _Model.Data; }
    }

    public OptionsForm(AppEnvironment env, SqlServerItem server, AgentOptionTab startPageIndex, string informerText)
    {
      this.StartPageIndex = startPageIndex;

      InitializeComponent();

      this.Agent = server.Agent;

      LinkHandlers();

      PrepareToShow(informerText);

      _Model = new OptionsFormModel(env, server);
      // For an enum, GetHashCode gives its underlying value, which is used here as the tab index;
      // this only matches when pages were added in enum order.
      _Model.CurrentTabChanged += (s, e) => tabs.SelectedIndex = e.Value.GetHashCode();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region == Designer ==

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
      this.buttonOK = new Button();
      this.buttonCancel = new Button();
      this.tabs = new TabControl();
      this.informer = new SimpleInformer();
      this.WaitingSplash = new WaitingSplash(this.components);
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new Point(342, 381);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new Size(75, 23);
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new Point(423, 381);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new Size(75, 23);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // tabs
      // 
      this.tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabs.Location = new Point(12, 47);
      this.tabs.Name = "tabs";
      this.tabs.SelectedIndex = 0;
      this.tabs.Size = new Size(486, 324);
      this.tabs.TabIndex = 1;
      // 
      // informer
      // 
      this.informer.BackColor = SystemColors.Info;
      this.informer.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.informer.InfoText = "<informer>";
      this.informer.Location = new Point(12, 12);
      this.informer.Name = "informer";
      this.informer.Picture = ((Image)(resources.GetObject("informer.Picture")));
      this.informer.Size = new Size(482, 25);
      this.informer.TabIndex = 4;
      // 
      // OptionsForm
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new Size(510, 416);
      this.Controls.Add(this.informer);
      this.Controls.Add(this.tabs);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.DoubleBuffered = true;
      this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OptionsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Options";
      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Example with the designer sizes: a visible informer 25 high gives tabs.Top = 10 + 25 + 10 =
    /// 45, and tabs.Height = 381 − 45 − 10 = 326.
    /// </summary>
    private void PrepareToShow(string informerText)
    {
      if (!String.IsNullOrEmpty(informerText))
      {
        informer.InfoText = informerText;
        informer.Visible = true;
        informer.Top = 10;
        tabs.Top = informer.Top + informer.Height + 10;
      }
      else
      {
        informer.Visible = false;
        tabs.Top = 10;
      }
      
      tabs.Height = buttonOK.Top - tabs.Top - 10;
    }

    #region == Events ==

    private void LinkHandlers()
    {
      tabs.SelectedIndexChanged += tabs_SelectedIndexChanged;
      Shown += OptionsForm_Shown;
      FormClosing += OptionsForm_FormClosing;
      FormClosed += OptionsForm_FormClosed;
    }

    private void tabs_SelectedIndexChanged(object sender, EventArgs e)
    {
      // SelectedIndex is -1 while no tab is selected, which would have no key in the map. Under
      // Mono adding the first page selects it before GetSettings puts it into the map.
      if (tabs.SelectedIndex < 0 || !_indexPageToEnum.ContainsKey(tabs.SelectedIndex)) return;

      AgentOptionTab ctrlType = _indexPageToEnum[tabs.SelectedIndex];
      BaseOptionsTabModel tabModel = _Model.Pages[ctrlType];
      tabModel.OnView();
    }

    private void OptionsForm_Shown(object sender, EventArgs e)
    {
      GetSettings();
    }

    /// <summary>
    /// If validation fails, the close stays cancelled and the form remains open for corrections.
    /// </summary>
    private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.DialogResult != System.Windows.Forms.DialogResult.OK) return;

      if (_SettingsWasUpdated) return;

      e.Cancel = true;
      TrySaveSettings();
    }

    private void OptionsForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (_Thread != null && _Thread.IsAlive) _Thread.Abort();
    }

    #endregion

    #region == Logic ==

    /// <summary>
    /// This runs from Shown, so the tabs are built while the form is already visible. Each page
    /// shows its loading message until settings arrive.
    /// </summary>
    private void GetSettings()
    {
      _indexPageToEnum = new Dictionary<int, AgentOptionTab>();
      _Model.LoadPages();

      foreach (var page in _Model.Pages)
      {
        tabs.TabPages.Add(page.Value.Title);

        var tabPage = tabs.TabPages[tabs.TabPages.Count - 1];
        var control = (Control)page.Value.Content;

        control.Dock = DockStyle.Fill;
        tabPage.Controls.Add(control);
        page.Value.ViewLoadingMessage();

        _indexPageToEnum.Add(tabs.TabPages.Count - 1, page.Key);
      }

      // The enum's integer value picks the start tab; a value outside the tab range falls back to
      // the first tab, so 5 with three tabs selects tab 0.
      int curIndex = StartPageIndex.GetHashCode();
      if (curIndex >= tabs.TabPages.Count || curIndex < 0) curIndex = 0;
      tabs.SelectedTab = tabs.TabPages[curIndex];

      // LoadSettings runs off the UI thread; only the follow-up call is marshalled back to the
      // form.
      _Thread = ThreadWorker.CreateBackgroundThread(() =>
      {
        _Model.LoadSettings();
        ThreadGuiWorker.Invoke(this, () => OnRetrieveData());
      });
      _Thread.Start();
    }

    private void OnRetrieveData()
    {
    }

    /// <summary>
    /// Only the splash is hidden, so the form stays open and OK can be pressed again.
    /// </summary>
    private void OnFail(string error)
    {
      WaitingSplash.Deactivate();
      if (!String.IsNullOrEmpty(error)) MsgBox.ShowError(this, error);
    }

    /// <summary>
    /// Returns false when validation fails. A true result means only that the save thread was
    /// started, not that saving succeeded.
    /// </summary>
    private bool TrySaveSettings()
    {
      var modelValid = _Model.Validate();
      if (!modelValid)
        return false;

      AgentOptionTab tabType = _indexPageToEnum[tabs.SelectedIndex];
      _Thread = ThreadWorker.CreateBackgroundThread(() =>
      {
        bool needAgentToRestart = _Model.NeedRestartAgent();
        string sError = _Model.SaveSettings();
        if (!String.IsNullOrEmpty(sError))
        {
          ThreadGuiWorker.Invoke(this, () => OnFail(sError));
          return;
        }

        _SettingsWasUpdated = true;

        // When the Connection page content is not a ConnectionTab, only the model's answer decides
        // the restart flag.
        if (_Model.Pages.ContainsKey(AgentOptionTab.Connection))
        {
          var connectionPage = _Model.Pages[AgentOptionTab.Connection].Content as ConnectionTab;
          if (connectionPage != null)
          {
            RequiredRestartAgent = needAgentToRestart || connectionPage.RequiredRestart();
          }
          else
          {
            RequiredRestartAgent = needAgentToRestart;
          }
        }

        // Back on the UI thread, this second Close reaches FormClosing with _SettingsWasUpdated
        // true, so it is not cancelled again.
        ThreadGuiWorker.Invoke(this, () =>
        {
          WaitingSplash.Deactivate();

          _SettingsWasUpdated = true;
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
          Close();
        });
      });
      WaitingSplash.Activate(this, "Please wait. Working.");
      _Thread.Start();

      return true;
    }

    #endregion
  }
}
