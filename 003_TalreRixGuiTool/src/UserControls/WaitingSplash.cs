/*
 * Shows a bordered, animated waiting panel centred over a parent control, and can disable a chosen
 * set of controls meanwhile. Activate stores the message and parent, creates the panel and, while
 * no image has loaded, loads an embedded GIF and creates an 80 ms timer. Each tick advances the
 * GIF frame and invalidates the panel, whose paint handler draws the frame and the message with
 * cycling dots. While active, the parent's SizeChanged handler recentres the panel and adds it
 * again. Deactivate reverses each step of Activate, and ShowDialog and AbortThread pump
 * Application.DoEvents while they wait.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.UserControls
{
    public class WaitingSplash : Component
    {

        WaitingControl WaitingPanel;

        /// <summary>
        /// Disabled by Activate and re-enabled by Deactivate; while null, both methods skip this
        /// step.
        /// </summary>
        Control[] DisabledControls;
        bool _Activated;
        public bool Activated { get { return _Activated; } }


        Control Parent;
        Image Image;
        System.Windows.Forms.Timer AnimationTimer;
        int FramesCount;
        /// <summary>
        /// Stays -1 until a timer tick advances a frame of a loaded image; the paint handler uses
        /// this to skip drawing text.
        /// </summary>
        int FramesIndex;
        int DotCounter;
        string WaitingMessage;
        /// <summary>
        /// Set by SetBounds; while empty, Activate sizes the panel 200 by 50.
        /// </summary>
        Size PanelBounds;

        class WaitingControl : UserControl
        {
            public WaitingControl()
            {
                SetStyle(
                         ControlStyles.UserPaint |
                         ControlStyles.AllPaintingInWmPaint |
                         ControlStyles.DoubleBuffer |
                         ControlStyles.OptimizedDoubleBuffer,
                         true
                        );
            }
        }


        /// <summary>
        /// Centres text vertically in the paint rectangle; created in the constructor and released
        /// in Dispose, outside the designer container.
        /// </summary>
        readonly StringFormat sfText;

        #region Component Designer generated code

        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            if (sfText != null)
                sfText.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        public WaitingSplash(IContainer container)
        {
            /// Required for Windows.Forms Class Composition Designer support
            container.Add(this);
            InitializeComponent();

            sfText = new StringFormat();
            sfText.LineAlignment = StringAlignment.Center;
        }

        // This method is required for Windows.Forms Designer support.
        // Do not change the method contents inside the source code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }


        public void Activate(Control parent, string message)
        {
            if (String.IsNullOrEmpty(message))
                WaitingMessage = "Please wait";
            else
                WaitingMessage = message;

            Parent = parent;
            _Activated = true;

            if (DisabledControls != null)
            {
                foreach (Control c in DisabledControls)
                    c.Enabled = false;
            }

            if (WaitingPanel == null)
            {
                WaitingPanel = new WaitingControl();
                WaitingPanel.Paint += WaitingPanel_Paint;
            }

            if (PanelBounds.IsEmpty)
                WaitingPanel.Size = new Size(200, 50);
            else
                WaitingPanel.Size = PanelBounds;


            // Runs while no image has loaded; a missing resource leaves Image null, which the tick
            // and paint handlers check.
            if (Image == null)
            {
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("TalreRix.GuiTool.Images.progress.gif");
                if (s != null)
                {
                    Image = Image.FromStream(s);
                    FramesCount = Image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time);
                }

                FramesIndex = -1;
                AnimationTimer = new System.Windows.Forms.Timer();
                AnimationTimer.Interval = 80;
                AnimationTimer.Tick += AnimationTimer_Tick;
            }

            // Removing before adding keeps repeated Activate calls from attaching the handler
            // twice.
            Parent.SizeChanged -= Parent_SizeChanged;
            Parent.SizeChanged += Parent_SizeChanged;

            AnimationTimer.Start();
            // Called directly so the panel is placed and added at once instead of on the next
            // resize.
            Parent_SizeChanged(Parent, EventArgs.Empty);
        }


        public void Deactivate()
        {
            if (_Activated)
                Parent.SizeChanged -= Parent_SizeChanged;

            if (DisabledControls != null)
            {
                foreach (Control c in DisabledControls)
                    c.Enabled = true;
            }

            // The panel exists only after Activate has set Parent, so the removal has a parent to
            // use.
            if (WaitingPanel != null)
                Parent.Controls.Remove (WaitingPanel);
            
            if (AnimationTimer != null)
                AnimationTimer.Stop();

            _Activated = false;
        }


        public void SetDisabledControls(params Control[] controls)
        {
            DisabledControls = controls;
        }

        public void SetBounds(int width, int height)
        {
            PanelBounds = new Size(width, height);
        }


        void AnimationTimer_Tick(object sender, EventArgs e)
        {
            if (Image == null || WaitingPanel == null)
                return;

            // Wraps to frame 0 after the last frame; with 12 frames the index runs 0 to 11, then
            // back to 0.
            if (FramesIndex < FramesCount-1)
                FramesIndex++;
            else
                FramesIndex = 0;

            Image.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Time, FramesIndex);

            WaitingPanel.Invalidate (false);
        }


        void WaitingPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = new Rectangle(0, 0, WaitingPanel.Width-1, WaitingPanel.Height-1);            

            e.Graphics.FillRectangle(SystemBrushes.Info, r);
            e.Graphics.DrawRectangle(SystemPens.WindowText, r);
            if (Image != null)
                e.Graphics.DrawImage(Image, 10, (r.Height - Image.Height) / 2);

            // Since ticks return early without an image, this also stops Image.Width below from
            // being read while Image is null.
            if (FramesIndex < 0)
                return;

            // Counts 1 to 31 on the first pass, then 8 to 31 repeatedly, once per paint; divided
            // by 8 this gives 1 dot for 8-15, 2 for 16-23 and 3 for 24-31.
            DotCounter = DotCounter < 31 ? DotCounter + 1 : 8;

            string text = WaitingMessage + new string('.', DotCounter / 8);

            // Text starts 10 pixels after the image, which sits 10 pixels from the left edge; the
            // width cut leaves a 10-pixel right margin.
            int textLeft = 10 + Image.Width + 10;

            r.X += textLeft;
            r.Width -= textLeft + 10;

            e.Graphics.DrawString(text,
                                  Parent.Font,
                                  SystemBrushes.WindowText,
                                  r,
                                  sfText);
        }


        void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (!_Activated)
                return;

            // Integer centring: a 640 by 480 client area and a 200 by 50 panel give location (220,
            // 215).
            WaitingPanel.Location = new Point((Parent.ClientSize.Width - WaitingPanel.Width) / 2,
                                              (Parent.ClientSize.Height - WaitingPanel.Height) / 2);

            Parent.Controls.Add(WaitingPanel);
            // Keeps the panel above the parent's other child controls.
            WaitingPanel.BringToFront();
        }


        // runs a loop of Application.DoEvents() until the splash is deactivated
        internal void ShowDialog(Control parent, string message)
        {
            Activate(parent, message);

            // Returns only after code run inside DoEvents, such as an event handler, calls
            // Deactivate.
            while (_Activated)
                Application.DoEvents();
        }

        /// <summary>
        /// Non-null while an abort is running, so a nested call made during the DoEvents loop
        /// returns false.
        /// </summary>
        Thread threadAbort = null;
        public bool AbortThread(Thread thread)
        {
            // A null or finished thread needs no abort, so the splash is closed and true is
            // returned at once.
            if (thread == null || thread.IsAlive == false)
            {
                if (this.Activated)
                    this.Deactivate();
                threadAbort = null;
                return true;
            }

            // already aborting
            if (threadAbort != null)
                return false;

            // The next paint of the panel shows this text in place of the original message.
            WaitingMessage = "Please wait. Stopping.";

            // Abort runs on another thread so this UI thread can keep pumping messages while it
            // waits.
            threadAbort = ThreadWorker.CreateBackgroundThread(delegate
            {
                thread.Abort();
            });

            threadAbort.Start();

            while (threadAbort.IsAlive)
                Application.DoEvents(); // avoid freeze

            if (this.Activated)
                this.Deactivate();

            thread = null;
            threadAbort = null;

            return true;
        }
    }
}
