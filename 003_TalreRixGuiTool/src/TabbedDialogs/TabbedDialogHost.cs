/*
 * Shows a TabbedDialogModelBase as a tabbed form and serves as its IWizardInformer. On Shown it
 * initializes the pages and builds one tab per page with the tab events detached, then selects the
 * model's first page. Leaving a tab validates the current page and can keep the user there.
 * Selecting a tab moves the model and relays out the navigation buttons from the page's settings.
 * Closing with OK runs ValidateOnExit and cancels the close on failure, while other closes call
 * the model's Cancel. The informer methods show message boxes and a waiting splash through
 * ThreadGuiWorker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Utils;
namespace TalreRix.GuiTool.TabbedDialogs
{
    internal partial class TabbedDialogHost : Form, IWizardInformer
    {
        /// <summary>
        /// Gap from the panel's right edge to the first button, also used as the gap below the
        /// buttons.
        /// </summary>
        const int I_BUTTONS_RIGHT_OFFSET = 15;
        const int I_BUTTONS_MARGIN = 5;

        const int I_PAGE_CONTENT_MARGIN = 15;

        public TabbedDialogModelBase WizardModel { get; private set; }

        public bool HeaderVisible { get; set; }

        public TabbedDialogHost(TabbedDialogModelBase model)
        {
            InitializeComponent();

            WizardModel = model;

            this.Shown += new EventHandler(WindowHost_Shown);
            this.FormClosed += new FormClosedEventHandler(WindowHost_FormClosed);
            this.FormClosing += new FormClosingEventHandler(TabbedDialogHost_FormClosing);

            this.tabs.Selecting += new TabControlCancelEventHandler(tabs_Selecting);
            this.tabs.Selected += new TabControlEventHandler(tabs_Selected);
            
            // Only the body and the OK button are handed to the splash to disable while it is
            // active.
            waitingSplash.SetDisabledControls(new Control[] { this.panelBody, this.buttonOk});

            // Keeps both buttons in the bottom-right corner when the form is resized; UpdateUI
            // also places them.
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        }
        

        void tabs_Selected(object sender, TabControlEventArgs e)
        {   
            // Runs after Selecting was not cancelled; the model moves to the tab's index before
            // the buttons are refreshed.
            WizardModel.MoveToPage(this, e.TabPageIndex);
            UpdateUI();
        }

        void tabs_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // A page that fails validation keeps the user on its tab.
            var moving = WizardModel.CurrentPage.Validate(this);
            if (!moving)
            {
                e.Cancel = true;
            }
        }

        private void UpdateUI()
        {
            var page = this.WizardModel.CurrentPage;
            if (page == null)
            {
                return;
            }

            // Buttons are collected in right-to-left order: OK, then Cancel, then the page's extra
            // buttons.
            var visibleButtons = new List<Button>();
            if (page.ButtonOkVisible)
            {
                this.buttonOk.Text = page.ButtonOkText;
                this.buttonOk.Enabled = page.ButtonOkEnabled;
                visibleButtons.Add(this.buttonOk);
            }

            if (page.ButtonCancelVisible)
            { 
                this.buttonCancel.Text = page.ButtonCancelText;
                this.buttonCancel.Visible = page.ButtonCancelVisible;
                visibleButtons.Add(this.buttonCancel);
            }

            if (page.AdditionalButtons.Length > 0)
            {
                // Extra buttons are created once per page and reused on later visits, so returning
                // to a tab does not add duplicate controls.
                if (page_2_additional_buttons == null)
                {
                    page_2_additional_buttons = new Dictionary<ITabbedPage, Button[]>();
                }

                Button[] additionButtons;

                if (!page_2_additional_buttons.ContainsKey(page))
                {
                    additionButtons = new Button[page.AdditionalButtons.Length];
                    for (int i = 0; i < additionButtons.Length; i++)
                    {
                        ButtonDescription bd = page.AdditionalButtons[i];
                        var b = new Button() { Text = bd.Text, DialogResult = bd.Result };
                        panelNavigation.Controls.Add(b);
                        b.Click += new EventHandler(additionButton_Click);
                        additionButtons[i] = b;
                    }
                    page_2_additional_buttons[page] = additionButtons;
                }
                else
                {
                    additionButtons = page_2_additional_buttons[page];   
                }

                visibleButtons.AddRange(additionButtons);
            }

            // hide the unnecessary buttons
            foreach (Control b in panelNavigation.Controls)
            {
                // Every navigation control not collected for this page is hidden, including extra
                // buttons created for other pages.
                b.Visible = visibleButtons.Contains(b);
            }

            // alignment of the buttons
            {
                int offset = I_BUTTONS_RIGHT_OFFSET;
                for (int i = 0; i < visibleButtons.Count; i++)
                {
                    var b = visibleButtons[i];
                    var pos = b.Location;
                    // Worked case: panel width 640, height 55, buttons 75×23. OK goes to X 550, Y
                    // 17; offset becomes 640-550+5 = 95, so Cancel goes to X 470. TabIndex counts
                    // down, so the leftmost button gets the lowest index.
                    pos.X = panelNavigation.Width - b.Width - offset;
                    pos.Y = panelNavigation.Height - I_BUTTONS_RIGHT_OFFSET - b.Height;
                    b.Location = pos;
                    offset = panelNavigation.Width - pos.X + I_BUTTONS_MARGIN;
                    b.TabIndex = visibleButtons.Count - i;
                }
            }
        }

        /// <summary>
        /// Extra buttons per page, created on first need in UpdateUI.
        /// </summary>
        Dictionary<ITabbedPage, Button[]> page_2_additional_buttons;

        void additionButton_Click(object sender, EventArgs e)
        {
            var but = (Button)sender;
            // The current page handles the click; the button's DialogResult, taken from its
            // description, can also close the modal form.
            this.WizardModel.CurrentPage.AdditionalButtonClicked(but);
        }



        void WindowHost_Shown(object sender, EventArgs e)
        {
            // Pages are initialized only once the form is shown.
            WizardModel.InitPages();

            // Mono selects (and raises Selecting and Selected for) the first tab as it is added,
            // which would validate the page, and start the first page's load, before the page to
            // open on is selected.
            tabs.Selecting -= tabs_Selecting;
            tabs.Selected -= tabs_Selected;
            // Removes any tabs present before the pages are added.
            tabs.TabPages.Clear();
            
            foreach (var pi in WizardModel.Pages)
            {
                var oTab = new TabPage();
                oTab.Text = pi.Value.Title;
                oTab.Controls.Add(pi.Value.Content);
                pi.Value.Content.BackColor = SystemColors.Window;
                oTab.BackColor = SystemColors.Window;
                pi.Value.Content.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                pi.Value.Content.Location = new System.Drawing.Point(I_PAGE_CONTENT_MARGIN, I_PAGE_CONTENT_MARGIN);
                // Fills the tab minus the margin on each side; the anchors keep those margins when
                // the tab resizes.
                pi.Value.Content.Size = new System.Drawing.Size(oTab.ClientRectangle.Width - I_PAGE_CONTENT_MARGIN * 2, oTab.ClientRectangle.Height - I_PAGE_CONTENT_MARGIN * 2);

                tabs.TabPages.Add(oTab);
            }

            tabs.Selecting += tabs_Selecting;
            tabs.Selected += tabs_Selected;
            // When the wanted tab is already selected, setting SelectedIndex raises no events, so
            // the handler is called directly; otherwise setting it raises Selecting and Selected.
            if (tabs.SelectedIndex == WizardModel.GetFirstPageIndex())
                tabs_Selected(tabs, new TabControlEventArgs(tabs.SelectedTab, tabs.SelectedIndex, TabControlAction.Selected));
            else
                tabs.SelectedIndex = WizardModel.GetFirstPageIndex();

            UpdateUI();
        }

        void TabbedDialogHost_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is validated; Cancel or the close box closes freely.
            if (this.DialogResult != DialogResult.OK)
            {
                return;
            }

            var validation = WizardModel.ValidateOnExit(this);
            if (!validation)
            {
                e.Cancel = true;
            }
        }

        void WindowHost_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                return;
            }
            
            // Runs after every close that was not OK and notifies the model.
            WizardModel.Cancel();
        }

        public void ShowInformation(string text)
        {
            // Each message box first hides the waiting splash.
            HideInformer();

            ThreadGuiWorker.Invoke(this, () => { MsgBox.ShowInformation(this, text); });
        }

        public void ShowWarning(string text)
        {
            HideInformer();

            ThreadGuiWorker.Invoke(this, () => { MsgBox.ShowExclamation(this, text); });
        }

        public void ShowError(string text)
        {
            HideInformer();

            ThreadGuiWorker.Invoke(this, () => { MsgBox.ShowError(this, text); });
        }

        public bool ShowYesNo(string text)
        {
            HideInformer();
            bool bResult = false;
            // bResult is set inside the invoked delegate and returned afterwards.
            ThreadGuiWorker.Invoke(this, () => 
            { 
                bResult = MsgBox.ShowYesNo(this, text) == System.Windows.Forms.DialogResult.Yes;
            });

            return bResult;
            
        }

        public void ShowErrorOrException(Exception ex)
        {
            HideInformer();

            ThreadGuiWorker.Invoke(this, () => { MsgBox.ShowErrorOrException(this, ex); });
        }

        public void ShowException(Exception ex)
        {
            HideInformer();

            ThreadGuiWorker.Invoke(this, () => { MsgBox.ShowException(this, string.Empty, ex); });
        }

        public void ShowProgress(string text)
        {
            ThreadGuiWorker.Invoke(this, () => { waitingSplash.Activate(panelBody, text); });
        }

        public void ShowProgress()
        {
            ShowProgress("Please wait.");
        }

        public void HideInformer()
        {
            ThreadGuiWorker.Invoke(this, () => { waitingSplash.Deactivate(); });
        }
        
        public void UpdateNavigations()
        {
            ThreadGuiWorker.Invoke(this, () => { UpdateUI(); });
        }

        public void ShowExclamation(string text)
        {
            // Unlike the methods above, this and Show call MsgBox directly without hiding the
            // splash or going through ThreadGuiWorker.
            MsgBox.ShowExclamation(this, text);
        }

        public void Show(MessageBoxContent oMsg)
        {
            MsgBox.Show(this, oMsg);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            // After the form is disposed, every page that implements IDisposable is disposed too.
            if (WizardModel != null && WizardModel.Pages != null)
            {
                foreach (var page in WizardModel.Pages.Values)
                {
                    if (page is IDisposable)
                    {
                        ((IDisposable)page).Dispose();
                    }
                }
            }
        }
    }
}
