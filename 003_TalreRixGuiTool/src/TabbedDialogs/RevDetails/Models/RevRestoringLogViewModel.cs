/*
 * Shows the restore log for one revision and keeps it current while any restore task is
 * unfinished. Load fetches the log for the target database and revision. ProcessResult writes the
 * joined non-empty lines to the view, stores the task ids and starts a one-second timer when some
 * entry is not completed. Each tick asks for the logs of the stored task ids and goes through
 * ProcessResult again, so polling stops once every entry reports completed. Dispose stops the
 * timer and sets a flag that keeps later results from starting it again.
 */
using TalreRix.GuiTool.TabbedDialogs.RevDetails.Views;
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using T = System.Timers;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Models
{
    internal class RevRestoringLogViewModel: BaseTabbedPageModel, IDisposable
    {
        private readonly RevRestoringLogView View;
        private readonly RevRestoringLogData Data;
        private T.Timer _Timer;
        /// <summary>
        /// Task ids from the latest result; each tick sends them back so the next query covers the
        /// same tasks.
        /// </summary>
        private int[] TaskIds;
        /// <summary>
        /// Volatile because SwitchTimer reads it from timer ticks, which run on a thread-pool
        /// thread, while Dispose sets it.
        /// </summary>
        private volatile bool _IsDisposed;

        public RevRestoringLogViewModel(RevRestoringLogView view, RevRestoringLogData model)
            : base(view)
        {
            View = view;
            Data = model;
        }

        public override string Title
        {
            get { return "Restoring Log"; }
        }

        public override bool ButtonOkVisible
        {
            get
            {
                return false;
            }
        }

        public override string ButtonCancelText
        {
            get
            {
                return "OK";
            }
        }

        /// <summary>
        /// True makes the dialog base run Load on a background thread behind a progress message.
        /// </summary>
        public override bool LongLoad
        {
            get { return true; }
        }

        public override ButtonDescription[] AdditionalButtons
        {
            get
            {
                return new ButtonDescription[]
                {
                    new ButtonDescription(DialogResult.None, "&Copy")
                };
            }
        }

        public override void Load(IWizardInformer informer)
        {
            GetStartData(informer);
        }

        public void GetStartData(IWizardInformer informer)
        {
            var result = Data.QueryExecutor.GetRestoringLogs(Data.TargetDatabaseId, Data.RevisionId);

            // On a service error the message is shown, nothing is written to the view and no timer
            // is started.
            if (!string.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return;
            }
            ProcessResult(result);
        }

        private void ProcessResult(SharedLocalBLL.DAL.ServiceQueryResult<SharedLocalBLL.DAL.RestoringLogInfo[]> result)
        {
            string textToDisplay = string.Join(Environment.NewLine, 
                result.Value.Select(x => x.Log).Where(x => !string.IsNullOrEmpty(x)).ToArray());

            View.UpdateView(textToDisplay);

            TaskIds = result.Value.Select(x => x.TaskId).ToArray();

            // True when at least one entry still has Completed false; an empty result gives false
            // and stops polling.
            bool keepOn = result.Value.Where(x => x.Completed == false).
                Select(x => x.TaskId).Count()>0;

            SwitchTimer(keepOn);
        }

        private void SwitchTimer(bool on)
        {
            if (on)
            {
                if(_IsDisposed)
                {
                    return;
                }

                if (_Timer == null)
                {
                    // The timer is created once and reused; it fires every 1000 ms until Stop is
                    // called.
                    _Timer = new T.Timer(1000);
                    _Timer.Elapsed += _Timer_Elapsed;
                }
                _Timer.Start();
            }
            else
            {
                if (_Timer != null)
                {
                    _Timer.Stop();
                }
            }
        }

        private void _Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var result = Data.QueryExecutor.GetRestoringLogs2(Data.RevisionId, TaskIds);

            // On error the timer is not stopped, so the next tick queries again.
            if (!string.IsNullOrEmpty(result.Error))
            {
                Form form = View.ParentForm;
                ((IWizardInformer)form).ShowError(result.Error);
                return;
            }
            ProcessResult(result);
        }

        public void Dispose()
        {
            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer.Dispose();
            }

            _IsDisposed = true;
        }

        public override void AdditionalButtonClicked(Button button)
        {
            string text = View.LogText;
            // Normalises line endings: "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc";
            // without the first replace, existing \r\n pairs would turn into \r\r\n.
            if (text.IndexOf("\r\n") >= 0)
            {
                text = text.Replace("\r\n", "\n");
            }
            text = text.Replace("\n", "\r\n");
            Clipboard.SetText(text);
        }
    }
}
