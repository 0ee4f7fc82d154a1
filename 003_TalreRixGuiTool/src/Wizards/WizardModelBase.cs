using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards
{
    /// <summary>
    /// The pages of a wizard and the move between them; WindowHost shows the current page. Pages
    /// are kept by their Key and lead to each other by PrevPageKey and NextPageKey; a negative
    /// NextPageKey ends the wizard.
    /// </summary>
    public abstract class WizardModelBase
    {
        public readonly Dictionary<int, IWizardPage> Pages = new Dictionary<int, IWizardPage>();

        protected abstract void FillPages();

        public IWizardPage CurrentPage { get; private set; }

        /// <summary>
        /// Raised after CurrentPage changed, on the thread that moved it.
        /// </summary>
        public event WizardPageChangedEventHanlder PageChanged;

        /// <summary>
        /// Raised when Next is pressed on the last page and it accepts.
        /// </summary>
        public event EventHandler WizardCompleted;

        private Thread _Thread;

        /// <summary>
        /// Fills the pages anew and moves to the first one.
        /// </summary>
        public void Start()
        {
            Pages.Clear();
            FillPages();
            foreach (var page in Pages.Values)
                page.WizardModel = this;
            CurrentPage = null;
            var first = GetFirstPage();
            MoveToPage(first.Key);
        }

        /// <summary>
        /// The first page filled, unless a wizard starts elsewhere.
        /// </summary>
        protected virtual IWizardPage GetFirstPage()
        {
            return Pages.Values.First();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that FillPages did not add.
        /// </summary>
        public void MoveToPage(int pageKey)
        {
            int previous = CurrentPage == null ? -1 : CurrentPage.Key;
            CurrentPage = Pages[pageKey];
            if (PageChanged != null)
                PageChanged(new WizardPageChangedEventArgs { PageIndex = pageKey, PreviousPageIndex = previous });
        }

        /// <summary>
        /// The current page must validate and, when it has an action, run it with success;
        /// then it saves and the next page follows, or the wizard ends after the last one.
        /// </summary>
        public void MovePageNext(IWizardInformer informer)
        {
            var page = CurrentPage;
            if (!page.Validate(informer))
                return;
            if (page.HasAction && !page.ExecuteAction(informer))
                return;
            page.Save();
            // a page shown alone (a manager's Options...) ends where its next page is not there
            if (page.NextPageKey < 0 || !Pages.ContainsKey(page.NextPageKey))
            {
                if (WizardCompleted != null)
                    WizardCompleted(this, EventArgs.Empty);
                return;
            }
            MoveToPage(page.NextPageKey);
        }

        /// <summary>
        /// Back drops what the page holds and shows the page before it.
        /// </summary>
        public void MovePagePrev()
        {
            var page = CurrentPage;
            if (page.PrevPageKey < 0)
                return;
            page.Cancel();
            MoveToPage(page.PrevPageKey);
        }

        public virtual bool CanCancel(IWizardInformer informer)
        {
            return true;
        }

        /// <summary>
        /// Runs work of a page off the GUI thread; Cancel aborts it.
        /// </summary>
        public void ExecuteSomeAction(ThreadStart action)
        {
            _Thread = ThreadWorker.CreateBackgroundThread(action);
            _Thread.Start();
        }

        /// <summary>
        /// A page's Next that takes a while: the work runs off the GUI thread behind the
        /// progress splash, then the page saves and the page that nextPage names follows, on the
        /// window's thread; a negative one ends the wizard, and the page's own key keeps it (its
        /// work failed and said so). A failure is shown and the page stays.
        /// </summary>
        public void ExecuteAndMove(IWizardInformer informer, IWizardPage page, Action work, Func<int> nextPage)
        {
            informer.ShowProgress("Please wait. Working.");
            ExecuteSomeAction(() =>
            {
                try
                {
                    work();
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception exc)
                {
                    informer.ShowErrorOrException(exc);
                    return;
                }
                informer.HideInformer();
                ThreadGuiWorker.Invoke((Control)informer, () =>
                {
                    int next = nextPage();
                    if (next == page.Key)
                        return;
                    page.Save();
                    if (next < 0)
                    {
                        if (WizardCompleted != null)
                            WizardCompleted(this, EventArgs.Empty);
                    }
                    else
                        MoveToPage(next);
                });
            });
        }

        /// <summary>
        /// Aborts the work still running and lets the current page drop what it holds.
        /// </summary>
        public void Cancel()
        {
            if (_Thread != null && _Thread.IsAlive)
                _Thread.Abort();
            if (CurrentPage != null)
                CurrentPage.Cancel();
        }
    }
}
