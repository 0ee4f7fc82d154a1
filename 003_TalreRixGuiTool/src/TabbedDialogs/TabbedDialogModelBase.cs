/*
 * Base for tabbed dialogs whose pages are stored in a dictionary keyed by int. InitPages has the
 * subclass fill that dictionary and selects a current page. MoveToPage switches to a key and loads
 * that page, either inline or, for pages marked LongLoad, on a background thread between a
 * progress message and HideInformer. Cancel aborts that thread, and ValidateOnExit checks the
 * current page or every page before the dialog closes.
 */
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;
using System;
using System.Collections.Generic;
using System.Threading;

namespace TalreRix.GuiTool.TabbedDialogs
{
    internal abstract class TabbedDialogModelBase
    {
        public readonly Dictionary<int, ITabbedPage> Pages;
        protected abstract void FillPages();
        public ITabbedPage CurrentPage { get; private set; }
        private Thread _Thread;
        public virtual bool ValidateAllTabsBeforeExit
        {
            get { return false; }
        }

        public TabbedDialogModelBase()
        {
            Pages = new Dictionary<int, ITabbedPage>();
        }

        public void InitPages()
        {
            Pages.Clear();
            FillPages();

            // Computed after FillPages has rebuilt the dictionary, so it is -1 unless the old
            // current page is among the new entries.
            int page = IndexOf(CurrentPage);

            // Takes the first entry the dictionary enumerates and stops; with no pages,
            // CurrentPage keeps its old value.
            foreach (KeyValuePair<int, ITabbedPage> pageKeyValuePair in Pages)
            {
                CurrentPage = pageKeyValuePair.Value;
                break;
            }

            NotifyPageChanged(page);
        }

        public virtual int GetFirstPageIndex()
        {
            return 0;
        }

        public void MoveToPage(IWizardInformer informer, int pageKey)
        {
            _MoveToPage(pageKey);

            if (CurrentPage.LongLoad)
            {
                // A load that is still running is neither interrupted nor repeated: the page
                // switch above has already happened, but no new load starts.
                if (_Thread!=null && _Thread.IsAlive)
                {
                    return;
                }
                informer.ShowProgress("Please wait. Working.");
                _Thread = ThreadWorker.CreateBackgroundThread(
                    () =>
                    {
                        try
                        {
                            // CurrentPage is read when the thread runs, not when the lambda is
                            // created.
                            CurrentPage.Load(informer);
                        }
                        catch (ThreadAbortException)
                        {
                            return;
                        }
                        catch (Exception exc)
                        {
                            informer.ShowException(exc);
                        }
                        finally
                        {
                            // Runs on success, error and abort alike, so the progress message is
                            // removed in each case.
                            informer.HideInformer();
                        }
                    });
                _Thread.Start();
            }
            else
            {
                CurrentPage.Load(informer);
            }
        }

        public void Cancel()
        {
            if (_Thread != null && _Thread.IsAlive)
            {
                _Thread.Abort();
            }
        }

        protected void _MoveToPage(int pageKey) 
        {
            int page = IndexOf(CurrentPage);

            // Before InitPages has set a page, CurrentPage is null and the call changes nothing;
            // an unknown key throws KeyNotFoundException from the indexer.
            if (CurrentPage != null)
            {
                CurrentPage = Pages[pageKey];
                NotifyPageChanged(page);
            }
        }

        private void NotifyPageChanged(int previousPageIndex)
        {
        }

        private void NotifyWizardCompleted()
        {
        }

        private int IndexOf(ITabbedPage wizardPage)
        {
            foreach (KeyValuePair<int, ITabbedPage> pair in Pages)
            {
                if(pair.Value.Equals(wizardPage))
                {
                    return pair.Key;
                }
            }

            return -1;
        }
        
        public virtual bool ValidateOnExit(IWizardInformer informer)
        {
            if (ValidateAllTabsBeforeExit)
            {
                // Stops at the first page that fails validation.
                foreach (var page in Pages)
                {
                    if (!page.Value.Validate(informer))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return CurrentPage.Validate(informer);
            }
        }
    }
}
