/*
 * Gives tabbed dialog pages their default behaviour. The base class holds the page's content
 * control and answers the dialog's questions about validation, loading and buttons with fixed
 * answers that subclasses override. By default a page always validates and loads quickly with no
 * work. It shows enabled OK and Cancel buttons and adds no other buttons.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards;

namespace TalreRix.GuiTool.TabbedDialogs
{
    internal abstract class BaseTabbedPageModel : ITabbedPage
    {
        public abstract string Title { get; }
        public BaseTabbedPageModel(UserControl content)
        {
            Content = content;
        }

        public Control Content { get; set; }

        public virtual bool Validate(IWizardInformer informer)
        {
            return true;
        }

        public virtual bool LongLoad
        {
            get { return false; }
        }

        public virtual void Load(IWizardInformer informer)
        {}

        /// <summary>
        /// This property is not virtual, so every page reports an empty description.
        /// </summary>
        public string Description
        {
            get { return String.Empty; }
        }

        #region button descriptions implementation

        public virtual string ButtonOkText
        {
            get { return "OK"; }
        }

        public virtual bool ButtonOkVisible
        {
            get { return true; }
        }

        public virtual bool ButtonOkEnabled
        {
            get { return true; }
        }

        public virtual string ButtonCancelText
        {
            get { return "Cancel"; }
        }

        public virtual bool ButtonCancelVisible
        {
            get { return true; }
        }

        public virtual ButtonDescription[] AdditionalButtons
        {
            // A new empty array is built on each call, so callers can loop over it without a null
            // check.
            get { return new ButtonDescription[0]; }
        }

        public virtual void AdditionalButtonClicked(Button button)
        {}

        #endregion
    }
}
