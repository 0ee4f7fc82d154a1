/*
 * Shows the application's dialogs. The simple methods call MessageBox.Show with AppInfo.Name as
 * the caption and a fixed button set and icon each, while the exception and checkbox overloads
 * build their text and show a CommonMessageForm instead. The exception paths offer a checkbox, and
 * only when the user ticks it do they pass the exception and the shown text to
 * ExceptionManager.TrySendReport after the dialog closes. ShowErrorOrException picks one of these
 * paths from ExceptionProcessing.GetFriendlyMessage.
 */
using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;
using System.Collections.Generic;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.GuiTool.Engine;


namespace TalreRix.GuiTool
{
    /// <summary>
    /// A messagebox wrapper.
    /// </summary>
    public static class MsgBox
    {
        public static DialogResult ShowInformation(IWin32Window owner, string text) {
            return MessageBox.Show(owner, text, AppInfo.Name, 
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult ShowExclamation(IWin32Window owner, string text) {
            return MessageBox.Show(owner, text, AppInfo.Name, 
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static DialogResult ShowError(IWin32Window owner, string text) {
            return MessageBox.Show(owner, text, AppInfo.Name, 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// defaultButtonIndex is zero-based: 0 focuses Yes and 1 focuses No. Values outside 0..2
        /// make GetDefaultButton throw NotSupportedException before any dialog appears.
        /// </summary>
        public static DialogResult ShowYesNo(IWin32Window owner, 
            string text, int defaultButtonIndex = 0)
        {
            MessageBoxDefaultButton defaultButton = GetDefaultButton(defaultButtonIndex);
            return MessageBox.Show(owner, text, AppInfo.Name,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }

        public static DialogResult ShowYesNoCancel(IWin32Window owner,
            string text, int defaultButtonIndex)
        {
            MessageBoxDefaultButton defaultButton = GetDefaultButton(defaultButtonIndex);
            return MessageBox.Show(owner, text, AppInfo.Name,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, defaultButton);
        }

        /// <summary>
        /// Unlike the other question boxes this one uses the Warning icon, and the index rules
        /// match ShowYesNo but no default is supplied.
        /// </summary>
        public static DialogResult ShowOkCancel(IWin32Window owner, 
            string text, int defaultButtonIndex)
        {
            MessageBoxDefaultButton defaultButton = GetDefaultButton(defaultButtonIndex);
            return MessageBox.Show(owner, text, AppInfo.Name,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, defaultButton);
        }

        public static DialogResult ShowException(IWin32Window owner, 
            string introductionMessage, Exception exception)
        {
            return ShowException(owner, introductionMessage, exception, true);
        }

        public static DialogResult ShowException(IWin32Window owner, 
            string introductionMessage, Exception exception, bool showExceptionText)
        {
            string msg;
            // The text is the introduction, followed by the exception message on a new line when
            // showExceptionText is set. With no introduction the exception message is shown alone
            // and the flag has no effect, and intro "Save failed" with message "Disk full" gives
            // "Save failed\r\nDisk full".
            if (!string.IsNullOrEmpty(introductionMessage)) {
                if (showExceptionText)
                    msg = introductionMessage + "\r\n" + exception.Message;
                else
                    msg = introductionMessage;
            } else
                msg = exception.Message;

            DialogResult res;
            using (var form = new CommonMessageForm()) {
                form.Activate_Checkbox("Send information about this error to the developers");
                res = form.Show(owner, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // CheckBoxChecked is read after Show returns and before the using block disposes
                // the form, so the report carries the same text the user saw.
                if (form.CheckBoxChecked) {
                    ExceptionManager.TrySendReport(exception, false, msg);
                }
            }

            return res;
        }

        public static DialogResult ShowException(IWin32Window owner,
            string introductionMessage, IList<Exception> exceptions) {
            // Each message ends with CRLF, so exceptions "A" and "B" with intro "X" give
            // "X\r\nA\r\nB\r\n". An empty list shows just the introduction plus a line break.
            string msg = string.Empty;
            foreach (Exception ex in exceptions) {
                // добавим в конец 2-а символа перевода на новую строку
                msg += ex.Message + "\r\n";
            }

            if (!string.IsNullOrEmpty(introductionMessage)) {
                msg = introductionMessage + "\r\n" + msg;
            }

            using (var form = new CommonMessageForm()) {
                form.Activate_Checkbox("Send information about this error to the developers");
                DialogResult res = form.Show(owner, msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (form.CheckBoxChecked) {
                    ExceptionManager.TrySendReport(exceptions, false, msg);
                }
                return res;
            }
        }

        /// <summary>
        /// When a report is wanted, the full exception dialog shows the raw exception message
        /// rather than the friendly one. Otherwise the friendly message appears as information for
        /// a KnownException and as an error for anything else.
        /// </summary>
        public static DialogResult ShowErrorOrException(IWin32Window owner, Exception ex) {
            var res = ExceptionProcessing.GetFriendlyMessage(ex);
            if (res.NeedSendReport)
                return MsgBox.ShowException(owner, string.Empty, ex);
            else if (ex is KnownException)
                return MsgBox.ShowInformation(owner, res.Message);
            else
                return MsgBox.ShowError(owner, res.Message);
        }

        /// <summary>
        /// Maps 0, 1 and 2 to Button1..Button3, and any other index throws with the index as the
        /// exception message.
        /// </summary>
        static MessageBoxDefaultButton GetDefaultButton(int index) {
            switch (index) {
                case 0: return MessageBoxDefaultButton.Button1;
                case 1: return MessageBoxDefaultButton.Button2;
                case 2: return MessageBoxDefaultButton.Button3;
                default: throw new NotSupportedException(index.ToString());
            }
        }

        /// <summary>
        /// Passes true as the last argument to form.Show and returns the form's DontShowInFuture
        /// flag through checkResult, read before the form is disposed.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, 
            string text, MessageBoxButtons buttons, MessageBoxIcon icon, out bool checkResult) {
            DialogResult res;
            using (var form = new CommonMessageForm()) {
                res = form.Show(owner, text, buttons, icon, true);
                checkResult = form.DontShowInFuture;
            }
            return res;
        }

        public static DialogResult Show(IWin32Window owner, 
            string text, MessageBoxButtons buttons, MessageBoxIcon icon, string helpTopic, out bool checkResult) {
            DialogResult res;
            using (var form = new CommonMessageForm()) {
                form.SetHelpTopic(helpTopic);
                res = form.Show(owner, text, buttons, icon, true);
                checkResult = form.DontShowInFuture;
            }
            return res;
        }

        public static DialogResult Show(IWin32Window owner, 
            string text, AdvancedMsgBoxSettings settings)
        {
            using (var form = new CommonMessageForm()) {
                return form.Show(owner, text, settings);
            }
        }

        /// <summary>
        /// Bypasses CommonMessageForm: an OK-only MessageBox whose icon comes from
        /// message.Severity.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, MessageBoxContent message) {
            return MessageBox.Show(owner, message.Text, AppInfo.Name, 
                MessageBoxButtons.OK, message.Severity);
        }
    }
}
