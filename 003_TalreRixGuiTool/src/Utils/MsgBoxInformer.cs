/*
 * Implements IInformer with message boxes owned by one form. Every call goes through
 * ThreadGuiWorker.Invoke with that form, so code on another thread can report to the user or ask a
 * question.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Tells the user through message boxes over a window, from any thread.
    /// </summary>
    public class MsgBoxInformer : IInformer
    {
        private readonly Form _Owner;

        public MsgBoxInformer(Form owner)
        {
            _Owner = owner;
        }

        public void ShowInformation(string text)
        {
            ThreadGuiWorker.Invoke(_Owner, () => MsgBox.ShowInformation(_Owner, text));
        }

        public void ShowWarning(string text)
        {
            ThreadGuiWorker.Invoke(_Owner, () => MsgBox.ShowExclamation(_Owner, text));
        }

        public void ShowError(string text)
        {
            ThreadGuiWorker.Invoke(_Owner, () => MsgBox.ShowError(_Owner, text));
        }

        public bool ShowYesNo(string text)
        {
            bool yes = false;
            // The answer is written to a captured local inside the delegate and read after Invoke
            // returns. That local holds the answer only if Invoke has run the delegate by then.
            // Any box result other than Yes gives false.
            ThreadGuiWorker.Invoke(_Owner, () => yes = MsgBox.ShowYesNo(_Owner, text) == DialogResult.Yes);
            return yes;
        }

        public void ShowException(Exception ex)
        {
            ThreadGuiWorker.Invoke(_Owner, () => MsgBox.ShowException(_Owner, string.Empty, ex));
        }

        public void ShowErrorOrException(Exception ex)
        {
            ThreadGuiWorker.Invoke(_Owner, () => MsgBox.ShowErrorOrException(_Owner, ex));
        }

        /// <summary>
        /// Same as ShowWarning: both open the exclamation box.
        /// </summary>
        public void ShowExclamation(string text)
        {
            ShowWarning(text);
        }
    }
}
