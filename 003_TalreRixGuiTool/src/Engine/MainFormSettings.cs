/*
 * Saves and restores the main window: the docking panel layout goes to an XML file in the tool's
 * work folder, and the maximized flag and size go to a per-user registry key. Loading restores the
 * layout first and then the window state. Both steps sit in try blocks. A failed save is shown to
 * the user, while a failed load is silently ignored so the form opens with its defaults.
 */
namespace TalreRix.GuiTool.Engine
{
    using TalreRix.RepositoryBLL;
    using TalreRix.GuiTool.Forms;
    using TalreRix.SharedLocalBLL;
    using Microsoft.Win32;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    internal class MainFormSettings
    {
        /// <summary>
        /// Referencing the const declared below is valid because constants are compile-time values
        /// and do not depend on the order of static initialization.
        /// </summary>
        private static readonly string SettingsFileName = Path.Combine(RepositoryBLL.AppInfo.GuiToolWorkFolder, PANEL_LAYOUT_FILENAME);
        private const string PANEL_LAYOUT_FILENAME = "PanelsLayout.xml";

        public static void SaveDataToReg(MainForm mainForm)
        {
            try
            {
                mainForm.MA.SaveLayoutToXml(SettingsFileName);

                using (RegistryKey key = RegistryWorker.Instance.GetRegistryKeyForUser())
                {
                    // The layout file has already been written by this point, so only the window
                    // state is skipped.
                    if (key == null) return; // невозможно записать значение

                    bool maximized = mainForm.WindowState == FormWindowState.Maximized;

                    key.SetValue("mainform_maximized", maximized);
                    // Width and height are written only in normal state, so the last non-maximized
                    // size is kept for the next time the form is un-maximized.
                    if (!maximized)
                    {
                        key.SetValue("mainform_width", mainForm.Size.Width);
                        key.SetValue("mainform_height", mainForm.Size.Height);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.ShowException(mainForm, string.Empty, ex);
            }
        }

        public static void LoadDataFromReg(MainForm mainForm)
        {
            try
            {
                if (File.Exists(SettingsFileName) && new FileInfo(SettingsFileName).Length > 0)
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external entities and DTD references in the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    doc.Load(SettingsFileName);
                    
                    XmlNodeList nodes = doc.SelectNodes("//XtraSerializer//property[@name=\"XtraBounds\"]");
                    foreach (XmlNode node in nodes)
                    {
                        bool hasZeroSize = node.InnerText.Contains("Width=0") || node.InnerText.Contains("Height=0");
                        // Returning here skips both the layout restore and the registry
                        // window-state restore below, so a layout with any zero-width or
                        // zero-height panel leaves the form at its defaults.
                        if (hasZeroSize) return;
                    }

                    mainForm.MA.RestoreLayoutFromXml(SettingsFileName);
                }

                using (RegistryKey key = RegistryWorker.Instance.GetRegistryKeyForUser())
                {
                    // When the value is missing the form opens maximized. The fallback normal size
                    // is 682 by 391.
                    bool maximised = RegistryWorker.Instance.GetBoolValue(key, "mainform_maximized", true);
                    if (!maximised)
                    {
                        mainForm.WindowState = FormWindowState.Normal;
                        mainForm.Size = new Size(
                            RegistryWorker.Instance.GetInt(key, "mainform_width", 682),
                            RegistryWorker.Instance.GetInt(key, "mainform_height", 391));
                    }
                    else
                    {
                        mainForm.WindowState = FormWindowState.Maximized;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
