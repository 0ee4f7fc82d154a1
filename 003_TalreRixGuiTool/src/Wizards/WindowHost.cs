using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.Wizards
{
    /// <summary>
    /// The window every wizard runs in: the header shows the current page's title and
    /// description, the body its content, the navigation Back, Next and Cancel as the page asks.
    /// Pages are filled and the first one shown when the window is shown.
    /// </summary>
    internal partial class WindowHost : Form, IWizardInformer
    {
        const int I_BUTTONS_RIGHT_OFFSET = 15;

        public WizardModelBase WizardModel { get; private set; }

        private WizardColorSchema _ColorSchema;

        /// <summary>
        /// In dialog mode Finish closes with OK and Cancel with Cancel; a window that is not a
        /// dialog just closes.
        /// </summary>
        public bool DialogMode { get; set; }

        public WizardColorSchema ColorSchema
        {
            get { return _ColorSchema; }
            set
            {
                _ColorSchema = value;
                ApplyColorSchema();
            }
        }

        public WindowHost(WizardModelBase model)
        {
            InitializeComponent();

            WizardModel = model;
            DialogMode = true;
            ApplyColorSchema();

            waitingSplash.SetDisabledControls(new Control[] { panelBody, buttonBack, buttonNext, buttonSpecial });

            WizardModel.PageChanged += WizardModel_PageChanged;
            WizardModel.WizardCompleted += WizardModel_WizardCompleted;
            this.Shown += WindowHost_Shown;
            this.FormClosing += WindowHost_FormClosing;
            buttonBack.Click += (s, e) => WizardModel.MovePagePrev();
            buttonNext.Click += (s, e) => WizardModel.MovePageNext(this);
            buttonCancel.Click += (s, e) => Close();
            buttonSpecial.Click += buttonSpecial_Click;
        }

        private void ApplyColorSchema()
        {
            switch (_ColorSchema)
            {
                case WizardColorSchema.White:
                    BackColor = SystemColors.Window;
                    wizardHeader.BackColor = SystemColors.Window;
                    wizardHeader.TitleFontForeColor = SystemColors.ControlText;
                    break;
                case WizardColorSchema.WhiteWithNavyHeader:
                    BackColor = SystemColors.Window;
                    wizardHeader.BackColor = Color.Navy;
                    wizardHeader.TitleFontForeColor = Color.White;
                    wizardHeader.ForeColor = Color.White;
                    break;
                default:
                    BackColor = SystemColors.Control;
                    wizardHeader.BackColor = SystemColors.Window;
                    wizardHeader.TitleFontForeColor = SystemColors.ControlText;
                    break;
            }
        }

        void WindowHost_Shown(object sender, EventArgs e)
        {
            WizardModel.Start();
        }

        /// <summary>
        /// A page may be moved to from a worker thread; the window follows on its own thread.
        /// The previous page's content is hidden, the new one put into the body, shown and loaded, a
        /// long load on a worker thread behind the progress splash.
        /// </summary>
        void WizardModel_PageChanged(WizardPageChangedEventArgs e)
        {
            ThreadGuiWorker.Invoke(this, () =>
            {
                IWizardPage previous;
                if (WizardModel.Pages.TryGetValue(e.PreviousPageIndex, out previous) && e.PreviousPageIndex != e.PageIndex)
                    previous.Content.Visible = false;

                var page = WizardModel.CurrentPage;
                if (page.Content.Parent != panelBody)
                {
                    page.Content.Dock = DockStyle.Fill;
                    page.Content.BackColor = BackColor;
                    panelBody.Controls.Add(page.Content);
                }
                // Pages start hidden and are hidden again when left; not every page shows itself
                // in its Load (the upgrade wizard's do not).
                page.Content.Visible = true;
                wizardHeader.SetText(page.Title, page.Description);
                UpdateUI();

                if (page.LongLoad)
                {
                    ShowProgress("Please wait. Working.");
                    WizardModel.ExecuteSomeAction(() =>
                    {
                        try
                        {
                            page.Load(this);
                        }
                        catch (ThreadAbortException)
                        {
                        }
                        catch (Exception exc)
                        {
                            ShowException(exc);
                        }
                        finally
                        {
                            HideInformer();
                            UpdateNavigations();
                            // a long load's page is shown once loaded, unless it moved on
                            ThreadGuiWorker.Invoke(this, () =>
                            {
                                if (WizardModel.CurrentPage == page)
                                    page.Content.Visible = true;
                            });
                        }
                    });
                }
                else
                    page.Load(this);
            });
        }

        void WizardModel_WizardCompleted(object sender, EventArgs e)
        {
            if (DialogMode)
                DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closing other than by Finish asks the model first and then stops its work.
        /// </summary>
        void WindowHost_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                return;
            if (WizardModel.CurrentPage != null && !WizardModel.CanCancel(this))
            {
                e.Cancel = true;
                return;
            }
            WizardModel.Cancel();
            if (DialogMode)
                DialogResult = DialogResult.Cancel;
        }

        void buttonSpecial_Click(object sender, EventArgs e)
        {
            var special = WizardModel.CurrentPage.SpecialButton;
            if (special != null && special.Action != null)
                special.Action();
        }

        private void UpdateUI()
        {
            var page = WizardModel.CurrentPage;
            if (page == null)
                return;

            buttonBack.Text = page.ButtonBackText;
            buttonBack.Visible = page.ButtonBackVisible;
            buttonNext.Text = page.ButtonNextText;
            buttonNext.Visible = page.ButtonNextVisible;
            buttonNext.Enabled = page.ButtonNextEnabled;
            buttonCancel.Text = page.ButtonCancelText;
            buttonCancel.Visible = page.ButtonCancelVisible;

            var special = page.SpecialButton;
            buttonSpecial.Visible = special != null;
            if (special != null)
                buttonSpecial.Text = special.Text;

            // The visible buttons line up from the right edge, 6 pixels apart.
            int right = panelNavigation.Width - I_BUTTONS_RIGHT_OFFSET;
            foreach (var button in new[] { buttonCancel, buttonNext, buttonBack })
            {
                if (!button.Visible) continue;
                button.Left = right - button.Width;
                right = button.Left - 6;
            }
        }

        public void ShowInformation(string text)
        {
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
            ThreadGuiWorker.Invoke(this, () =>
            {
                bResult = MsgBox.ShowYesNo(this, text) == DialogResult.Yes;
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

        public void ShowExclamation(string text)
        {
            MsgBox.ShowExclamation(this, text);
        }

        public void Show(MessageBoxContent message)
        {
            MsgBox.Show(this, message);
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
            ThreadGuiWorker.Invoke(this, UpdateUI);
        }

        /// <summary>
        /// Pages are disposed after the form, since their contents were its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);

            foreach (var page in WizardModel.Pages.Values)
            {
                if (page is IDisposable)
                    ((IDisposable)page).Dispose();
            }
        }
    }
}
