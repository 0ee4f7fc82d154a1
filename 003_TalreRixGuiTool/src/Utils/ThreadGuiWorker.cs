using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Runs a piece of GUI work on the thread that owns the control, and waits for it.
    /// </summary>
    public static class ThreadGuiWorker
    {
        /// <summary>
        /// A control that is gone (null, disposed, or without a handle while called from another
        /// thread) skips the work, since no window is left to show it.
        /// </summary>
        public static void Invoke(Control control, MethodInvoker method)
        {
            if (control == null || control.IsDisposed)
                return;

            if (control.InvokeRequired)
            {
                if (!control.IsHandleCreated)
                    return;
                control.Invoke(method);
            }
            else
                method();
        }
    }
}
