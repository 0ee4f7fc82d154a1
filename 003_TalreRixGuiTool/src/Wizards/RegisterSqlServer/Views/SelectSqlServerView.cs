/*
 * Collects the SQL Server to register and how to log in to it. The combo box can be typed into,
 * filled from this computer's instances, or filled from the Browse dialog. The two authentication
 * radio buttons share one handler that turns the login and password boxes on or off. GetInfo reads
 * the controls only when it is called, and builds a SqlServerInfo with the credentials emptied
 * under Windows authentication.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Forms;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Views
{
    /// <summary>
    /// The server name (typed, or picked from this computer's instances or the Browse list) and
    /// the login.
    /// </summary>
    internal partial class SelectSqlServerView : UserControl
    {
        public SelectSqlServerView()
        {
            InitializeComponent();
            comboInstance.Items.AddRange(SqlAdapter.GetLocalInstances().ToArray());
            radioWin.CheckedChanged += radioAuth_CheckedChanged;
            radioSql.CheckedChanged += radioAuth_CheckedChanged;
            buttonBrowse.Click += buttonBrowse_Click;
            // The handlers are attached first, so if this changes the state,
            // radioAuth_CheckedChanged runs and enables the login and password boxes.
            radioSql.Checked = true;
        }

        public string ServerName
        {
            // Surrounding spaces are dropped, so " srv\sql " reads as "srv\sql". GetInfo passes
            // this value through InstanceNameWorker before storing it.
            get { return comboInstance.Text.Trim(); }
        }

        public bool WinAuth
        {
            get { return radioWin.Checked; }
        }

        public string Login
        {
            get { return textLogin.Text; }
        }

        public SqlServerInfo GetInfo()
        {
            return new SqlServerInfo
            {
                Name = InstanceNameWorker.GetProccessedLongInstanceName(ServerName),
                WinAuth = WinAuth,
                Login = WinAuth ? string.Empty : textLogin.Text,
                Password = WinAuth ? string.Empty : textPassword.Text
            };
        }

        private void radioAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons call this handler, but it reads only radioSql, so the state is
            // right whichever button raised the event.
            textLogin.Enabled = radioSql.Checked;
            textPassword.Enabled = radioSql.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var form = new BrowseSqlServersForm())
            {
                // Cancel or closing the dialog keeps whatever server name is already in the combo
                // box.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // The as-cast gives null when nothing is selected, and then the name stays
                // unchanged.
                var item = form.listServers.SelectedItem as BrowseSqlServersForm.SqlServerItem;
                if (item != null)
                    comboInstance.Text = item.FullServerName;
            }
        }
    }
}
