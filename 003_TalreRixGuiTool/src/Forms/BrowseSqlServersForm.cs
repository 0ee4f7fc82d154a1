/*
 * Shows a dialog for picking a SQL Server instance. When the form becomes visible it shows a
 * splash, disables OK and starts a background thread that asks SqlServerListExtractor for the
 * servers. The extractor turns each enumerator row into a SqlServerItem, or, on
 * NotImplementedException, each locally registered instance, and returns the list sorted by
 * Server\Instance name with case ignored. The thread hands the list back through Invoke to
 * OnGetSereversCompleted, which fills the list box, selects the first entry, re-enables OK and
 * removes the splash. Any error is shown after that, and closing the form aborts a thread that is
 * still running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Windows.Forms;
using System.Threading;
using TalreRix.SharedLocalBLL.Utils;

using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.Forms
{
    public partial class BrowseSqlServersForm : Form
    {
        /// <summary>
        /// Item of SQL Server
        /// </summary>
        public class SqlServerItem : IComparable<SqlServerItem>
        {
            public readonly string ServerName;
            public readonly string InstanceName;
            public readonly string Version;

            /// <summary>
            /// Version is cut to major.minor, so "10.50.1600.1" becomes "10.50". A string that
            /// Version cannot parse becomes empty, while null or empty is kept as given; ToString
            /// treats both alike and omits the suffix.
            /// </summary>
            public SqlServerItem(string serverName, string instanceName, string version)
            {
                ServerName = serverName;
                InstanceName = instanceName;

                if (!string.IsNullOrEmpty(version))
                {
                    try
                    {
                        Version v = new Version(version);
                        Version = v.ToString(2);
                    }
                    catch
                    {
                        Version = string.Empty;
                    }
                }
                else
                {
                    Version = version;
                }
            }

            /// <summary>
            /// Server\Instance format.
            /// </summary>
            public string FullServerName
            {
                get
                {
                    if (!string.IsNullOrEmpty(InstanceName))
                        return string.Format("{0}\\{1}", ServerName, InstanceName);
                    return ServerName;
                }
            }

            public override string ToString()
            {
                string s = FullServerName;

                if (!string.IsNullOrEmpty(Version))
                    s += string.Format(" ({0})", Version);

                return s;
            }

            /// <summary>
            /// Ordering uses only FullServerName with case ignored, so version plays no part and
            /// "srv\A" and "SRV\a" compare equal; List.Sort relies on this comparison.
            /// </summary>
            public int CompareTo(SqlServerItem obj)
            {
                return string.Compare(FullServerName, obj.FullServerName, true);
            }
        }

        public class SqlServerListExtractor
        {
            private const string COLUMN_SERVER_NAME = "ServerName";
            private const string COLUMN_INSTANCE_NAME = "InstanceName";
            private const string COLUMN_VERSION = "Version";

            public List<SqlServerItem> GetSqlServerList()
            {
                List<SqlServerItem> list = new List<SqlServerItem>();

                DataTable dt;
                try
                {
                    // Any exception other than NotImplementedException propagates to
                    // GetServersList, which turns it into an empty list plus an error message.
                    dt = SqlDataSourceEnumerator.Instance.GetDataSources();
                }
                catch (NotImplementedException)
                {
                    // Mono has no network enumeration: the instances registered with the local
                    // agent are listed, each name split at its backslash (FullServerName joins it).
                    foreach (var server in Engine.AgentListStore.Load().LocalAgent.SqlServers)
                    {
                        // Splitting at most once keeps any later backslashes in the instance part.
                        // A name without a backslash yields one part and an empty instance, and
                        // Version stays null because none is passed.
                        string[] parts = server.SqlServerInfo.Name.Split(new[] { '\\' }, 2);
                        list.Add(new SqlServerItem(parts[0], parts.Length > 1 ? parts[1] : string.Empty, null));
                    }
                    list.Sort();
                    return list;
                }

                foreach (DataRow row in dt.Rows)
                {
                    string serverName = ReadString(row, COLUMN_SERVER_NAME);
                    string instanceName = ReadString(row, COLUMN_INSTANCE_NAME);
                    string version = ReadString(row, COLUMN_VERSION);

                    list.Add(new SqlServerItem(serverName, instanceName, version));
                }

                list.Sort();

                return list;
            }

            private string ReadString(DataRow row, string columnName)
            {
                // Indexing by name throws if the table has no such column; DBNull values become
                // empty strings, so SqlServerItem never receives DBNull.
                object value = row[columnName];

                if (!(value is DBNull))
                    return value.ToString();

                return string.Empty;
            }
        }

        private Thread threadGetServers;

        public BrowseSqlServersForm()
        {
            InitializeComponent();

            labelMessage.Text = "Select a SQL Server instance in the network for your connection:";
            this.Text = "Browse for Servers";
            this.VisibleChanged += new EventHandler(BrowseSqlServersForm_VisibleChanged);
        }

        /// <summary>
        /// Runs on every visibility change but only does work when the form is shown, starting a
        /// fresh enumeration thread each time. OK stays disabled until results arrive, so the
        /// dialog cannot be accepted before the list is filled.
        /// </summary>
        void BrowseSqlServersForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;

            Splash.SetBounds(260, 70);
            Splash.Activate(this, "Please wait. Working.");

            this.buttonOK.Enabled = false;
            this.threadGetServers = ThreadWorker.CreateBackgroundThread(new ThreadStart(this.GetServersList));
            this.threadGetServers.IsBackground = true;
            this.threadGetServers.Start();
        }

        /// <summary>
        /// Invokable method
        /// </summary>
        private void OnGetSereversCompleted(List<SqlServerItem> list)
        {
            // With an empty list, OK stays disabled and nothing is selected, so a double-click
            // does nothing and only Cancel closes the dialog.
            if (list.Count > 0)
            {
                listServers.Items.AddRange(list.ToArray());
                listServers.SelectedIndex = 0;
                this.buttonOK.Enabled = true;
            }

            if (Splash != null && Splash.Activated)
                Splash.Deactivate();
        }

        private delegate void GetSereversCompleted(List<SqlServerItem> list);

        /// <summary>
        /// Runs on the background thread, so it touches no controls directly. Invoke waits until
        /// the UI thread has filled the list, which means the splash is already gone when the error
        /// box appears.
        /// </summary>
        private void GetServersList()
        {
            SqlServerListExtractor extractor = new SqlServerListExtractor();
            List<SqlServerItem> list;
            string error = null;
            try
            {
                list = extractor.GetSqlServerList();
            }
            catch (Exception ex)
            {
                list = new List<SqlServerItem>();
                error = ex.Message;
            }
 
            
            // Call invoke which call OnGetServersCompleted
            this.Invoke(new GetSereversCompleted(this.OnGetSereversCompleted), new object[] { list });

            if (error != null)
                this.Invoke(new MethodInvoker(delegate { MsgBox.ShowError(this, error); }));
        }

        private void listServers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listServers.SelectedItem != null)
                DialogResult = DialogResult.OK;
        }

        private void BrowseSqlServersForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a thread that is still running is aborted. Its splash is deactivated here
            // because the completion handler that normally does this has not run yet.
            if (this.threadGetServers != null && this.threadGetServers.IsAlive)
            {
                this.threadGetServers.Abort();

                if (Splash != null && this.Splash.Activated)
                    this.Splash.Deactivate();
            }
        }
    }
}
