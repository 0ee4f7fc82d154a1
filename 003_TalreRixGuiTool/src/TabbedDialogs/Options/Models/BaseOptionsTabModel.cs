/*
 * Base model for one tab of an options dialog. LoadSettings runs the derived LoadSettingsBody and
 * then, on the form's GUI thread, either fills the view from Model.Data or turns the loading label
 * into a retry link. Derived tabs supply Title, LoadSettingsBody and SaveSettingsBody, and may
 * override ValidateTabBody, SetEnabled and OnView. ViewLoadingMessage covers and disables the
 * content before a load, and a successful load uncovers it. IsLoaded gates ValidateTab and
 * SaveSettings, so a tab that never loaded is neither checked nor saved.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    abstract class BaseOptionsTabModel
    {
        /// <summary>
        /// Name of the loading label: ViewLoadingMessage adds the label under this key, and the
        /// other loading methods find or remove it by the same key.
        /// </summary>
        private const string S_LOADING_CONTROL = "labelLoadingControl";


        public readonly UserControl Content;
        public readonly IOptionsTabView View;

        /// <summary>
        /// Stays false after a failed load, so the tab keeps being skipped by validation and
        /// saving.
        /// </summary>
        public bool IsLoaded;
        public readonly OptionsFormModel Model;


        public abstract string Title { get; } 
        protected abstract string LoadSettingsBody();
        protected abstract string SaveSettingsBody(OptionsFormData prevData);

        /// <summary>
        /// The control must derive from UserControl as well as implement IOptionsTabView, otherwise
        /// the cast throws InvalidCastException; Content and View are the same object.
        /// </summary>
        public BaseOptionsTabModel(OptionsFormModel model, IOptionsTabView control)
        {
            Model = model;

            Content = (UserControl)control;
            View = control;
        }

        public bool ValidateTab(OptionsFormData prevData)
        {
            // An unloaded tab returns true without calling ValidateTabBody, because its view was
            // never filled from Model.Data.
            if (!IsLoaded)
                return true;

            return ValidateTabBody(prevData);
        }

        protected virtual bool ValidateTabBody(OptionsFormData prevData)
        {
            return true;
        }


        public virtual void OnView()
        {
        }



        public void LoadSettings()
        {
            // The delegate is invoked directly below, so LoadSettingsBody runs synchronously on
            // the caller's thread and only the view update is marshalled to the form. A null or
            // empty return means success.
            var workedOut = new MethodInvoker(() =>
                                                  {
                                                      string sError = LoadSettingsBody();
                                                      ThreadGuiWorker.Invoke(
                                                          Content.ParentForm,
                                                          new MethodInvoker(
                                                              () =>
                                                                  {
                                                                      // On error the loading label stays and becomes a
                                                                      // retry link over the content.
                                                                      if (!string.IsNullOrEmpty(sError)) // error
                                                                      {
                                                                          ViewTryAgainMessage(sError);
                                                                          return;
                                                                      }
                                                                      // The view is filled, enabled through the
                                                                      // overridable SetEnabled and uncovered before
                                                                      // IsLoaded turns true, so saving and validation act
                                                                      // only on a view that holds the loaded data.
                                                                      View.UpdateView(Model.Data);
                                                                      SetEnabled();
                                                                      RemoveLoadingMessage();
                                                                      IsLoaded = true;
                                                                      
                                                                  }));
                                                  });

            workedOut();
        }

        protected virtual void SetEnabled()
        {
            Content.Enabled = true;
        }
        #region Loading...
        /// <summary>
        /// Отображает надпись загрузки.<br/>
        /// Блокирует стандартное обновление вида пользовательским интерфейсом.
        /// </summary>
        internal void ViewLoadingMessage()
        {
            // отображаю загрузку для элемента, если там сетевые запросы
            ThreadGuiWorker.Invoke(
                Content.ParentForm,
                new MethodInvoker(
                    () =>
                    {
                        // LinkArea(0, 0) leaves no clickable text while loading. Dock Fill with
                        // BringToFront makes the label cover the tab's controls, and disabling the
                        // content below blocks input to them.
                        var linkLabel = new LinkLabel
                                            {
                                                Name = S_LOADING_CONTROL,
                                                Text = "Loading...",
                                                LinkArea = new LinkArea(0, 0),
                                                Dock = DockStyle.Fill,
                                                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                                                BackColor = Content.ParentForm.BackColor
                                            };
                        Content.Controls.Add(linkLabel);
                        linkLabel.BringToFront();
                        Content.Enabled = false;
                    }));

        }

        /// <summary>
        /// Puts an existing label back into its non-clickable loading state before a retry; does
        /// nothing if the label is absent.
        /// </summary>
        private void _ViewLoadingMesage()
        {
            if (Content.Controls.ContainsKey(S_LOADING_CONTROL))
            {
                var linkLabel = (LinkLabel)Content.Controls[S_LOADING_CONTROL];
                linkLabel.Text = "Loading...";
                linkLabel.LinkArea = new LinkArea(0, 0);
            }
        }

        private void ViewTryAgainMessage(string error)
        {
            
            if (Content.Controls.ContainsKey(S_LOADING_CONTROL))
            {
                var linkLabel = (LinkLabel)Content.Controls[S_LOADING_CONTROL];
                var hrefText = "here";
                // The error text comes first ({2}), followed by the agent host and the link word.
                linkLabel.Text = string.Format("{2}\r\n\r\nAn error occurred while loading settings for SQL Cloud Backup agent installed on {0}. "+
                                 "Click {1} to retry.", Model.Agent.Host, hrefText, error);
                // LastIndexOf picks the final "here", the one in the appended sentence, even if
                // the error text also contains it; the link then spans its 4 characters.
                linkLabel.LinkArea = new LinkArea(linkLabel.Text.LastIndexOf(hrefText), hrefText.Length);
                // The label is inside the content, which takes clicks only while enabled; the label
                // covers the tab's controls, and IsLoaded stays false. Mono draws an enabled link
                // label's text only aligned top left.
                Content.Enabled = true;
                linkLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                LinkLabelLinkClickedEventHandler retryHandler = null;
                // The handler detaches itself before reloading because a failed retry calls this
                // method again and attaches a new handler; without that, a later click would start
                // several loads.
                retryHandler = (s,e) => 
                                              {
                                                  linkLabel.LinkClicked -= retryHandler;
                                                  Content.Enabled = false;
                                                  _ViewLoadingMesage();
                                                  LoadSettings();
                                              };
                linkLabel.LinkClicked += retryHandler;
            }
        }

        private void RemoveLoadingMessage()
        {
            if (Content.Controls.ContainsKey(S_LOADING_CONTROL))
            {
                Content.Controls.RemoveByKey(S_LOADING_CONTROL);
            }
        }
        #endregion

        public string SaveSettings(OptionsFormData prevData)
        {
            // An unloaded tab returns an empty string instead of calling SaveSettingsBody, whose
            // result is otherwise returned unchanged.
            if (!IsLoaded)
                return string.Empty;

            return SaveSettingsBody(prevData);
        }
    }

}
