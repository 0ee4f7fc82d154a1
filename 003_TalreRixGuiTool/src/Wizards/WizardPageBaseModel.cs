/*
 * Base for one wizard page. It holds the page's control, hides it when constructed, shows it in
 * Load and hides it again in Save. It gives default button texts and states that derived pages may
 * override. Derived pages supply the title, the description and the keys that link a page to its
 * neighbours.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace TalreRix.GuiTool.Wizards
{
    public abstract class WizardPageBaseModel : IWizardPage, IWizardPageUI
    {
        public WizardPageBaseModel(UserControl content)
        {
            Content = content;
            Content.Visible = false;
        }



        #region Getters
        public WizardModelBase WizardModel { get; set; }
        public abstract string Title { get; }
        public abstract string Description { get; }
        public abstract int Key { get; }
        public abstract int PrevPageKey { get; }
        public abstract int NextPageKey { get; }
        public UserControl Content { get; private set; }
        /// <summary>
        /// The ampersand marks the following letter as the button's keyboard access key in Windows
        /// Forms.
        /// </summary>
        public virtual string ButtonBackText { get { return "&Back"; } }
        /// <summary>
        /// A negative PrevPageKey marks a page with no predecessor; for example, -1 hides the Back
        /// button.
        /// </summary>
        public virtual bool ButtonBackVisible { get { return PrevPageKey >= 0; } } 
        public virtual string ButtonNextText { get { return "&Next"; } }
        public virtual bool ButtonNextVisible { get { return true; } }
        public virtual bool ButtonNextEnabled { get { return true; } }
        public virtual string ButtonCancelText { get { return "&Cancel"; } }
        public virtual bool ButtonCancelVisible { get { return true; } }
        public virtual SpecialButtonDesc SpecialButton { get { return null; } }
        public virtual bool LongLoad { get { return false; } }
        #endregion

        #region Commands
        public abstract bool Validate(IWizardInformer informer);

        public virtual void Load(IWizardInformer informer)
        {
            Content.Visible = true;
        }

        public virtual void Save()
        {
            Content.Visible = false;
        }

        public virtual void Cancel()
        {
        }

        #region Lock action
        public virtual bool HasAction { get { return false; } }
        /// <summary>
        /// Throws unless overridden, so a derived page that returns true from HasAction must also
        /// override this.
        /// </summary>
        public virtual bool ExecuteAction(IWizardInformer informer)
        {
            throw new NotImplementedException();
        }
        public Thread LoadThread { get; protected set; }
        #endregion
        #endregion

        #region Private methods
        public Form ParentForm 
        {
            get
            {
                if (Content == null)
                    return null;
                return Content.ParentForm;
            }
        }

        protected IWizardInformer GetInformer()
        {
            if (Content == null)
                return null;
            // The cast throws InvalidCastException when the hosting form does not implement
            // IWizardInformer; a control with no form yields null.
            return (IWizardInformer)Content.ParentForm;
        }
        #endregion
    }
}
