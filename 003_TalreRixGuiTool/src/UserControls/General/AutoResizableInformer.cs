using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// ReSharper disable RedundantNameQualifier
namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
	/// Represents a container that in addition to controls allows draw her own. 
	/// Draws a border and the "info" icon.
	/// </summary>
    public class AutoResizableInformer : UserControl
    {
        /// <summary>
        /// Indentations from String to the right edge Container.
        /// </summary>
		private const Int32 _LABEL_RIGHT_OFFSET = 10;

        /// <summary>
        /// The total offset on the right for the label.
        /// </summary>
        private const Int32 TEXT_OFFSET = 5;
		/// <summary>
		/// Determines which controls the boundaries to draw. 
		/// In default state, the On - indicated all - are painted.
		/// </summary>
		public AnchorStyles BorderSides;

		/// <summary>
		/// Represents a window message event of link label.
		/// </summary>
		public event LinkLabelLinkClickedEventHandler LinkClicked;

		/// <summary>
		/// LinkLabel control.
		/// </summary>
		public LinkLabel LinkLabel;

		private IContainer components;
		private PictureBox pictureBox;

		#region Constructor / Dispose

		/// <summary>
		/// Creates a new pane message.
		/// </summary>
        public AutoResizableInformer()
        {
        	BorderSides = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			
			// Инициализация контролов
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();

			// Установка изображения
			var image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TalreRix.GuiTool.Images.warning.png"));
			this.pictureBox.Image = image;

			LinkLabel.LinkClicked += (sender, e) =>
			{
				// Raised again with this control as sender.
				LinkClicked?.Invoke(this, e);
			};
			Paint += SimpleInformer2_Paint;

			// AdjustSizeAndLocation sets Height, which raises SizeChanged again; this repeats
			// until the computed height equals the current one.
			SizeChanged += (s, e) =>
			{
				// Подогнать размер и разместить по центру картинку
				AdjustSizeAndLocation();
				// Centres the icon vertically after each resize, so it stays beside one-line and
				// wrapped text alike.
				pictureBox.Top = (DisplayRectangle.Height - pictureBox.Height) / 2;
			};
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed.</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer

		/// <summary>
		/// Creates and lays out the child controls.
		/// </summary>
		private void InitializeComponent()
		{
			LinkLabel = new LinkLabel();
			pictureBox = new PictureBox();
			((ISupportInitialize)(pictureBox)).BeginInit();
			SuspendLayout();
			// 
			// LinkLabel
			// 
			LinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			LinkLabel.AutoEllipsis = true;
			LinkLabel.LinkArea = new LinkArea(0, 0);
			LinkLabel.Location = new Point(1, 1);
			LinkLabel.Name = "LinkLabel";
			LinkLabel.Padding = new Padding(25, 0, 0, 0);
			LinkLabel.Size = new Size(344, 22);
			LinkLabel.TabIndex = 0;
			LinkLabel.Text = "<Info text>";
			LinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// pictureBox
			// 
			pictureBox.Location = new Point(5, 5);
			pictureBox.Name = "pictureBox";
			pictureBox.Size = new Size(16, 16);
			pictureBox.TabIndex = 1;
			pictureBox.TabStop = false;
			// 
			// AutoResizableInformer
			// 
			AutoScaleMode = AutoScaleMode.Inherit;
			BackColor = SystemColors.Info;
			Controls.Add(pictureBox);
			Controls.Add(LinkLabel);
			DoubleBuffered = true;
			Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
			Name = "AutoResizableInformer";
			Size = new Size(346, 24);
			((ISupportInitialize)(pictureBox)).EndInit();
			ResumeLayout(false);
		}

		#endregion

		#region Painting Logic

        /// <summary>
		/// Draws boundaries of the pane message.
		/// </summary>
        private void SimpleInformer2_Paint(Object sender, PaintEventArgs e)
        {
            // The last visible pixel is at Width - 1 and Height - 1; lines drawn at Width or
            // Height would fall outside the control.
            Int32 iBottom = Height - 1;
            Int32 iRight = Width - 1;

            if ((BorderSides & AnchorStyles.Left) != 0)  // Левый край.
            {
                e.Graphics.DrawLine(SystemPens.WindowText, 0, 0, 0, iBottom);
            }
            if ((BorderSides & AnchorStyles.Right) != 0)  // Правый край.
            {
                e.Graphics.DrawLine(SystemPens.WindowText, iRight, 0, iRight, iBottom);
            }
            if ((BorderSides & AnchorStyles.Bottom) != 0)  // Нижний край.
            {
                e.Graphics.DrawLine(SystemPens.WindowText, 0, iBottom, iRight, iBottom);
            }
            if ((BorderSides & AnchorStyles.Top) != 0)  // Верхний (обычно скрыт за границей диалогового окна).
            {
                e.Graphics.DrawLine(SystemPens.WindowText, 0, 0, iRight, 0);
            }
        }

		/// <summary>
		/// The text "informer".
		/// </summary>
		[Browsable(true)]
		public String InfoText
		{
			get { return LinkLabel.Text;}
			set
			{
				LinkLabel.Text = value;
				// Reset after every text change so the new text shows no link.
				LinkLabel.LinkArea = new LinkArea(0, 0);
			}
		}

		/// <summary>
		/// Changes the size of the container to allow placement of the label.
		/// </summary>
		private void AdjustSizeAndLocation()
		{
			Int32 iWidth = Width - _LABEL_RIGHT_OFFSET;
			// Проверяем, помещается ли текст в одну строку
			LinkLabel.AutoSize = true;
			// With AutoSize on, the label's width is its single-line text width, which shows
			// whether the text fits without wrapping.
			if (LinkLabel.Width > iWidth - LinkLabel.Left)
			{
				LinkLabel.AutoSize = false;
				LinkLabel.Width = iWidth - LinkLabel.Left;

				// Определяем количество строк
				var gGraph = LinkLabel.CreateGraphics();
				var cRanges = new[] { new CharacterRange(0, LinkLabel.Text.Length) };
				var stFormat = new StringFormat();
				stFormat.SetMeasurableCharacterRanges(cRanges);
				var reRegions = new Region[1];
				// The 2000-pixel height only bounds the measurement so wrapped text is not cut
				// off; only the measured height is used.
				reRegions = gGraph.MeasureCharacterRanges(LinkLabel.Text, LinkLabel.Font, new Rectangle(0, 0, LinkLabel.Width, 2000), stFormat);
				var fHeight = reRegions[0].GetBounds(gGraph).Height;
				var iHeight = (Int32)Math.Round(fHeight); 
				LinkLabel.Height = iHeight;
			}
			// Устанавливаем положение метки в зависимости от количества строк
			Height = LinkLabel.Height + _LABEL_RIGHT_OFFSET + 1;
			// Example: a label 22 high gives Height 22 + 10 + 1 = 33; with Top 1 the gap below is
			// 10, over 6, so Top becomes (33 - 22) / 2 = 5.
			if (Height - (LinkLabel.Top + LinkLabel.Height) > 6)
			{
				LinkLabel.Top = (Height - LinkLabel.Height) / 2;
			}
			else
			{
				LinkLabel.Top = 5;
			}
			// Реорагинирование расположения кнопок по высоте
			foreach (Control oControl in Controls)
			{
				// Only buttons are centred here; the label and icon are placed separately.
				if (oControl is Button)
				{
					oControl.Top = (Height - oControl.Height) / 2;
				}
			}
		}
		#endregion

    }
}
// ReSharper restore RedundantNameQualifier
