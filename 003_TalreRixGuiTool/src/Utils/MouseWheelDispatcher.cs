/*
 * Intercepts mouse-wheel messages before WinForms dispatches them and points each one at the
 * window under the pointer. When that window is the revisions grid reached through P.MA.Dashboard,
 * the filter moves the grid's vertical scroll bar itself. For any other window it forwards the
 * message through WinAPI.SendMessage, and both cases return true, while all other messages pass
 * through.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace TalreRix.GuiTool.Utils
{
    class MouseWheelDispatcher : IMessageFilter
    {
        private const uint WM_MOUSEWHEEL = 522;
        private const int WM_HSCROLL = 276;
        private const int WM_VSCROLL = 277;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        private static extern IntPtr WindowFromPoint(POINT point);

        /// <summary>
        /// The MainForm given at construction; read here only to reach the revisions grid.
        /// </summary>
        private readonly MainForm P;

        public MouseWheelDispatcher(MainForm p)
        {
            P = p;
        }
        
        private short LoWord32(int param)
        {
            return (short)(param & 0xFFFF);
        }

        private short HiWord32(int param)
        {
            // The mask keeps bit 16 and up and the shift moves them down; the short cast keeps the
            // signed wheel delta, so a word of 0xFF880000 gives -120.
            return (short)((param & -65536) >> 16);
        }

        private short HiWord64(long param)
        {
            return (short)((param & -65536) >> 16);
        }

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 522)
            {
                POINT point = new POINT();
                // LParam holds screen coordinates as two signed 16-bit words; the short casts keep
                // negative coordinates on monitors left of or above the primary one.
                point.x = (short)(m.LParam.ToInt64() & 0xFFFF);
                point.y = (short)((m.LParam.ToInt64() & 0xFFFF0000L) >> 0x10);

                IntPtr window_at;
                try
                {
                    window_at = WindowFromPoint(point);
                }
                catch (TypeLoadException)
                {
                    // No user32 (Mono: DllNotFoundException or EntryPointNotFoundException): the
                    // revisions grid is found by its place on the screen; elsewhere the wheel goes
                    // where WinForms sends it.
                    var grid = P.MA.Dashboard.sectionBackupHistory.gridRevisions;
                    if (!grid.Visible || !grid.RectangleToScreen(grid.ClientRectangle).Contains(point.x, point.y))
                        return false;
                    window_at = grid.Handle;
                }
                // Replacing HWnd makes the grid check below test the window under the pointer
                // rather than the one that had focus.
                m.HWnd = window_at;

                if (m.HWnd == P.MA.Dashboard.sectionBackupHistory.gridRevisions.Handle)
                {
                    int scroll_dir;
                    short param;
                    bool is_32bit = (IntPtr.Size == 4);
                    if (is_32bit)
                    {
                        param = HiWord32(m.WParam.ToInt32());
                    }
                    else
                    {
                        param = HiWord64(m.WParam.ToInt64());
                    }

                    int smallChange = P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.SmallChange;
                    // A negative delta moves the grid down by one step; Value 10, SmallChange 3,
                    // Maximum 11 gives Min(13, 11) = 11.
                    if (param < 0)
                    {
                        scroll_dir = Math.Min(P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.Value + smallChange, P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.Maximum);
                    }
                    else
                    {
                        scroll_dir = Math.Max(P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.Value - smallChange, P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.Minimum);
                    }

                    P.MA.Dashboard.sectionBackupHistory.gridRevisions.VScrollBar.Value = scroll_dir;

                    return true;
                }
                // Returning true after forwarding stops WinForms from also delivering the original
                // message to the focused control.
                WinAPI.SendMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                return true;
            }

            return false;
        }

        #endregion
    }
}
