using System;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Exception event arguments
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Encapsulated Exception
        /// </summary>
        public readonly Exception Exception;

        /// <summary>
        /// Indicates that need send an error-report
        /// </summary>
        public readonly bool NeedSendError;

        /// <summary>
        /// Constructs new ExceptionEventArgs instance
        /// </summary>
        /// <param name="ex">Encapsulated Exception</param>
        /// <param name="needSendError">Indicates that need send an error-report</param>
        public ExceptionEventArgs(Exception ex, bool needSendError)
        {
            // Both fields are readonly, so handlers see the values exactly as set here.
            Exception = ex;
            // Lets the raiser decide per event whether handlers should send an error report.
            NeedSendError = needSendError;
        }
    }
}
