using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// The main window: menus and toolbar above the main area (server tree and dashboard).
    /// </summary>
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
