/*
 * Static WinForms helpers that share no state. They turn bracket-marked text into LinkLabel links,
 * centre a checkbox over an iGrid column header, and open a folder in Explorer, showing any
 * failure through MsgBox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvteRio.Windows.iGridLib;
using TalreRix.GuiTool.UserControls.General;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;


namespace TalreRix.GuiTool.Utils
{
    internal class GuiWorker
    {
        /// <summary>
        /// Создает ссылки в LinkLabel.
        /// Синтаксис "Текст [Ссылка] Текст" - Текст1.Ссылка.Текст3
        /// Если в массиве есть Ссылка, то возвращается true, если нет, то false.
        /// Для того, чтобы не интерпретировать скобки в качестве ссылок, надо перед ними ставить '\'
        /// Например: cc \[DF_SCHEDULE_IMIDIATELY\],a   => cc [DF_SCHEDULE_IMIDIATELY],a
        /// </summary>
        /// <param name="label"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool ActivateLinks(LinkLabel label, string text)
        {
            if (text == null)
                text = string.Empty;

            // ателна требовалась, иначе ошибка "LinkArea end can not exceed text length"
            label.LinkArea = new LinkArea(0, 0);

            label.Links.Clear();
            int startIndex = -1;
            int endIndex = -1;
            var sb = new StringBuilder();
            var dic = new Dictionary<int, int>();

            // Walks the text once, copying ordinary characters to sb and recording each bracketed
            // span by its positions in sb, so the link positions match the text the label finally
            // shows. For "cc [go] a" the label shows "cc go a" and gets a link at 3 with length 2.
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    if (text[i + 1] == '[' || text[i + 1] == ']')
                    {
                        sb.Append(text[i + 1]);
                        i += 1;
                        continue;
                    }
                }

                if (text[i] == '[')
                {
                    // A second '[' before a ']' moves the start, so "[a[b]" links only "b", and a
                    // ']' with no open '[' is dropped without a link.
                    startIndex = sb.Length;
                }
                else if (text[i] == ']')
                {
                    endIndex = sb.Length;
                    if (startIndex >= 0)
                        dic.Add(startIndex, endIndex);

                    startIndex = endIndex = -1;
                }
                else
                    sb.Append(text[i]);
            }

            // endIndex is reset after every ']', so this fires whenever a '[' is left unclosed.
            // The raw text is then shown with no links and false is returned, and any other text
            // returns true, even with no links.
            if (startIndex >= 0 && endIndex < 0)
            {
                label.Text = text;
                return false;
            }


            label.Text = sb.ToString();
            foreach (var pair in dic)
            {
                label.Links.Add(pair.Key, pair.Value - pair.Key);
            }

            return true;
        }

        public static void CheckToGridHeader(CheckBox checkbox, iGrid grid, int col) {
            if (grid == null || grid.Cols == null || grid.Cols.Count == 0)
                return;
            // Centres the checkbox on the header of column col in the grid's parent coordinates.
            // With grid.Left 10, column X 40 and width 20, x is 60, and a checkbox 14 pixels wide
            // gets Left 53.
            int x = grid.Left + grid.Cols[col].X + grid.Cols[col].Width / 2;
            int y = grid.Top + grid.Header.Height / 2 + 2;
            checkbox.Left = x - checkbox.Width / 2;
            checkbox.Top = y - checkbox.Height / 2;
        }

        public static void OpenFolder(string folder) {
            try {
                Process.Start("explorer.exe", folder);
            } catch (Win32Exception ex) {
                MsgBox.ShowError(null, ex.Message);
            } catch (Exception ex) {
                MsgBox.ShowException(null, string.Empty, ex);
            }
        }
    }
}
