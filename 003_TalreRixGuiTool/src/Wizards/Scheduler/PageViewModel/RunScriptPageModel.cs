/*
 * Scheduler wizard page where the user enters a SQL script that runs before the backup. The page
 * sits between the Destination and Upload pages through its previous and next keys. Validate
 * requires a script only while the pre-backup script option is enabled. ExecuteAction then sends
 * any entered script to the SQL Server from _Data.SqlServerActor to be parsed but not executed,
 * and shows any parse error, which keeps the wizard on this page. Load refreshes the view on the
 * GUI thread before the base page load runs.
 */
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Scheduler;
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
    internal class RunScriptPageModel : WizardPageBaseModel
    {
        private readonly ScheduleWizardData _Data;

        public RunScriptPageModel(ScheduleWizardData data, UserControl content)
            : base(content)
        {
            this._Data = data;
        }

        public override string Title
        {
            get { return "Execute SQL Script"; }
        }

        public override string Description
        {
            get { return "Enter SQL Script to execute."; }
        }

        public override int Key
        {
            // For an enum, GetHashCode returns its underlying value, so each page key is the
            // WizardPage member's number.
            get { return WizardPage.RunScript.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return WizardPage.Destination.GetHashCode(); }
        }

        public override int NextPageKey
        {
            get { return WizardPage.Upload.GetHashCode(); }
        }

        /// <summary>
        /// An empty script is rejected only while the option is enabled. With the option off, an
        /// empty script passes.
        /// </summary>
        public override bool Validate(IWizardInformer informer)
        {
            if (this._Data.PreBackupScriptEnabled)
            {
                if (string.IsNullOrEmpty(this._Data.PreBackupScript))
                {
                    informer.ShowInformation("Please enter the SQL Script.");
                    return false;
                }
            }

            return true;
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // Only a non-empty script is sent to the server. A parse failure returns false.
            if (!string.IsNullOrEmpty(this._Data.PreBackupScript))
            {
                string sResult = ParseScript(this._Data.PreBackupScript);
                if (!string.IsNullOrEmpty(sResult))
                {
                    informer.ShowError(sResult);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the server's parse error message with its line, or an empty string when the
        /// script parses.
        /// </summary>
        private string ParseScript(string script)
        {
            // Stays empty unless one of the catch blocks sets it, so an empty return means the
            // server accepted the syntax.
            string result = string.Empty;
            string cnstr = _Data.SqlServerActor.SqlServerInfo.GetConnectionString();
            using (SqlConnection conn = new SqlConnection(cnstr))
            {
                // SET PARSEONLY is a session setting, so ON, the script and OFF must all run on
                // this same open connection.
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                // With PARSEONLY ON, SQL Server checks the syntax of later batches without running
                // them. The user's script is therefore parsed but not executed.
                cmd.CommandText = @"SET PARSEONLY ON";
                cmd.ExecuteScalar();
                try
                {
                    cmd = conn.CreateCommand();
                    cmd.CommandText = script;
                    cmd.ExecuteScalar();
                }
                catch (SqlException ex)
                {
                    result = string.Format("Line {0}: {1}", ex.LineNumber, ex.Message);
                }
                catch (OleDbException oex)
                {
                    result = oex.Message;
                }

                // Turns parsing-only mode back off after a parse failure as well as after a clean
                // parse.
                cmd = conn.CreateCommand();
                cmd.CommandText = @"SET PARSEONLY OFF";
                cmd.ExecuteScalar();
            }

            return result;
        }

        public override void Load(IWizardInformer informer)
        {
            PageView.RunScriptPageView content = (PageView.RunScriptPageView)Content;
            // The view update is marshalled onto the thread that owns the page's form.
            ThreadGuiWorker.Invoke(content.ParentForm, delegate
                                                           {
                                                               content.UpdateView();
                                                           });

            base.Load(informer);
        }
    }
}
