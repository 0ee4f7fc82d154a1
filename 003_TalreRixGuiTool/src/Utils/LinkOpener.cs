/*
 * Opens files, web pages and the customer portal from the GUI, reporting failures through MsgBox.
 * Open reads the default browser executable from the registry once and caches it in BrowserExe,
 * then launches it through ShellExecute with the URL as the parameter, and OpenPublicSite feeds it
 * a fixed site URL. LoginToCustomerPortal builds the portal URL through GetUrl on a background
 * thread and hands the process start to ThreadGuiWorker.Invoke with the owning form.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.Utils;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using Ionic.Zip;
using TalreRix.SharedLocalBLL.DAL;
using System.Threading;


namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// LinkOpener is a some utils for opening links.
    /// </summary>
    public static class LinkOpener
    {
        /// <summary>
        /// Cached browser path: null means not yet resolved, so the registry is read on the next
        /// Open call.
        /// </summary>
        static string BrowserExe;

        [DllImport("shell32.dll")]
        static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string
        lpParameters, string lpDirectory, int nShowCmd);

        public static void SelectFileInExplorer(IWin32Window parentForm, string filename) {
            try {
                // An existing file is shown selected in Explorer on Windows, or its folder is
                // opened on Unix. Otherwise the message names the file and folder as far as the
                // path provides them.
                if (File.Exists(filename)) {
                    // Mono has no explorer: the folder opens in the desktop's file manager.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                        Process.Start("xdg-open", string.Format("\"{0}\"", Path.GetDirectoryName(filename)));
                    else
                    Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filename));
                    return;
                }

                // For "c:\d\a.txt" the message names a.txt and c:\d, while a bare "a.txt" has no
                // folder and gets the second message.
                string fName = Path.GetFileName(filename);
                string path = Path.GetDirectoryName(filename);
                if (!string.IsNullOrEmpty(fName) && !string.IsNullOrEmpty(path)) {
                    MsgBox.ShowInformation(parentForm,
                        string.Format("File {0} does not exist in {1} folder.", fName, path));
                } else if (!string.IsNullOrEmpty(fName))
                    MsgBox.ShowInformation(parentForm,
                        string.Format("File {0} does not exist.", filename));
                else
                    MsgBox.ShowInformation(parentForm, "File does not exist.");
            } catch (Win32Exception ex) {
                MsgBox.ShowError(parentForm, ex.Message);
            } catch (Exception ex) {
                MsgBox.ShowException(parentForm, string.Empty, ex);
            }
        }

        /// <summary>
        /// Opens an url link in the default browser.
        /// </summary>
        public static void Open(string url)
        {
            if (BrowserExe == null)
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"\http\shell\open\command"))
                {
                    if (key != null)
                        BrowserExe = (string)key.GetValue(string.Empty, string.Empty);
                    else
                        BrowserExe = string.Empty;
                }
                // Only the surrounding quotes are trimmed, so a command such as "c:\x\b.exe" %1
                // becomes c:\x\b.exe" %1 in lower case. The cut after ".exe" below then leaves
                // c:\x\b.exe.
                BrowserExe = BrowserExe.Trim('"').ToLower();

                int pos = BrowserExe.IndexOf(".exe");
                if (pos < 0)
                {
                    // Reset to null so that a later call reads the registry again, and this time
                    // the URL is handed to Process.Start directly.
                    BrowserExe = null;

                    // Если в параметрах открытия не указан файл *.exe, попробуем открыть как есть,
                    // возможно это сработает
                    try
                    {
                        Process.Start(url);
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError(null, string.Format("Error code 3002. {0}", ex.Message));
                    }
                    return;
                }

                BrowserExe = BrowserExe.Substring(0, pos + 4);
            }
            ShellExecute(IntPtr.Zero, "open", BrowserExe, url, "", 1);
        }

        public static void OpenPublicSite(PublicSitePage page)
        {
            string partLink = "Pricing.aspx";
            switch (page)
            {
                case PublicSitePage.Pricing:
                    partLink = "Pricing.aspx";
                    break;

                default:
                    // Pricing is the only supported page, and any other value throws.
                    throw new NotSupportedException(page.ToString());
            }

            string url = "http://www.product-site.example/" + partLink;
            Open(url);
        }

        public static void LoginToCustomerPortal(Form form, AgentWrapper agent, LoginToCustomerPortal_Action action) {
            // GetUrl runs on the background thread, and an exception thrown there is not caught
            // here. Process.Start and any error dialog run inside the delegate passed to
            // ThreadGuiWorker.Invoke with the form as owner.
            Thread thread = ThreadWorker.CreateBackgroundThread(() => {
                string sUrl = GetUrl(agent, action);
                ThreadGuiWorker.Invoke(form, new MethodInvoker(() => {
                    try {
                        Process.Start(sUrl);
                    } catch (Win32Exception ex) {
                        MsgBox.ShowError(form, ex.Message);
                    } catch (Exception ex) {
                        MsgBox.ShowException(form, string.Empty, ex);
                    }
                }));
            });
            thread.Start();
        }

        public static string GetUrl(AgentWrapper agent, LoginToCustomerPortal_Action action) {
            // Joins the base URL, '?' and the agent's auth parameters. For Purchase it ends with
            // "&action=purchase", and an action with no mapping adds "&action=" with an empty
            // value.
            string url = string.Format("{0}?{1}", 
                ConfigItems.DF_CUSTOMER_PORTAL_DEFAULT_URL,
                agent.GetAuthParamsForService());
            if (action != LoginToCustomerPortal_Action.Login)
                url += "&action=" + ActionToString(action);
            return url;
        }

        static string ActionToString(LoginToCustomerPortal_Action action) {
            switch (action) {
                case LoginToCustomerPortal_Action.Purchase: return "purchase";
                case LoginToCustomerPortal_Action.Upgrade: return "upgrade";
                case LoginToCustomerPortal_Action.Renew: return "renew";
                default: return string.Empty;
            }
        }
    }
}
