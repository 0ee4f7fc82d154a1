using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool
{
    static class Program
    {
        /// <summary>
        /// The GUI tool's start: the main window runs on this thread until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (var mainForm = new MainForm())
            {
                Application.Run(mainForm);
            }
        }
    }
}
