using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WellaVia.Core;

namespace WellaVia.UI
{
	/// <summary>
	/// Represents a textual display widget 
	/// </summary>
	public class TextDisplayWidget : Widget
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a TextDisplayWidget object.
		/// </summary>
		public TextDisplayWidget()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
			// The string format is created here, so every property that touches it depends on this
			// call having run.
			InitializeObject();
		}
		/// <summary>
		/// Initializes a new instance of a TextDisplayWidget object, optionally adding the object to the
		/// provided container.
		/// </summary>
		/// <param name="container">The container to add the object to.</param>
		public TextDisplayWidget(IContainer container)
		{
			// The widget is added to the container before it is initialized; a null container
			// throws here.
			container.Add(this);

			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
			InitializeObject();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets or sets the horizontal alignment of the text.
		/// </summary>
		public StringAlignment Alignment
		{
			get
			{
				return this.stringFormat.Alignment;
			}
			set
			{
				this.stringFormat.Alignment = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the vertical alignment of the text.
		/// </summary>
		public StringAlignment LineAlignment
		{
			get
			{
				return this.stringFormat.LineAlignment;
			}
			set
			{
				this.stringFormat.LineAlignment = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets the text to be displayed.
		/// </summary>
		public string DisplayText
		{
			get
			{
				return this.displayText;
			}
			set
			{
				this.displayText = value;
				Invalidate();
			}
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Releases resources allocated by this instance of the TextDisplayWidget class.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to 
		/// release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The string format belongs to this widget and is released only on an explicit
				// Dispose.
				this.stringFormat.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn when Utility.IsEmpty reports the text as empty.
			if (!Utility.IsEmpty(this.displayText))
			{
				using (SolidBrush brush = new SolidBrush(this.color))
				{
					// The text is laid out over the whole client area; NoWrap with
					// EllipsisCharacter keeps it to one line cut with an ellipsis.
					e.Graphics.DrawString(this.displayText, Font, brush, ClientRectangle,
						this.stringFormat);
				}
			}
			base.OnPaint(e);
		}

		#endregion
		#region Private Fields

		private System.ComponentModel.IContainer components;
		private StringFormat stringFormat;
		/// <summary>
		/// Left as Color.Empty until Color is set; the brush is built from whatever value is stored
		/// here.
		/// </summary>
		private Color color;
		private string displayText;

		#endregion
		#region Private Methods

		private void InitializeComponent()
		{
		}
		private void InitializeObject()
		{
			this.stringFormat = new StringFormat();
			// Defaults are left-aligned and vertically centred.
			this.stringFormat.Alignment = StringAlignment.Near;
			this.stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			this.stringFormat.LineAlignment = StringAlignment.Center;
			this.stringFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

		#endregion
	}
}
