using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// Display-only rich text box. It is read-only, not selectable, skipped by Tab and has no
    /// scroll bars; the right-click messages below are swallowed as well.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        protected override void WndProc(ref Message m) {
            // параметр 516 позволяет отключить системный контекстный menu.
            if (m.Msg == 516) return;

            // параметр 517 позволяет отключить системный контекстный menu.
            if (m.Msg == 517) return;

            // Call the default window procedure.
            base.WndProc(ref m);
        }

        public RichTextBoxEx() {
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserMouse, true); // instead OnClick=>Nothing

            // Shows the arrow pointer instead of the text I-beam while the mouse is over the box.
            MouseEnter += (s, e) => { Cursor = Cursors.Default; };

            // запрет изменения текста.
            base.ReadOnly = true;

            // Запрет перехода на компонент по нажатию tab.
            base.TabStop = false;

            // Отключение полос прокрутки.
            ScrollBars = RichTextBoxScrollBars.None;
        }

        /// <summary>
        /// Hides the base property so callers and the designer cannot enable editing; the setter
        /// discards values and the constructor fixes the base to true.
        /// </summary>
        [DefaultValue(true)]
        public new Boolean ReadOnly {
            get { return true; }
            set { ; }
        }

        /// <summary>
        /// Always false; assignments are ignored, as for ReadOnly.
        /// </summary>
        [DefaultValue(false)]
        public new Boolean TabStop {
            get { return false; }
            set { ; }
        }
    }
}
