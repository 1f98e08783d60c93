using System;
using System.Drawing;
using System.Windows.Forms;

using WellaVia.Core;

namespace WellaVia.UI
{
	/// <summary>
	/// A button widget drawn from one bitmap per state, with an optional face bitmap and label.
	/// </summary>
	public class BitmapButtonWidget : Widget
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the bitmap drawn when the button is disabled.
		/// </summary>
		public Bitmap DisabledBitmap
		{
			get { return this.disabledBitmap; }
			// Setting any state bitmap also resizes the button to that bitmap (see SetBitmap), so
			// the last non-null state bitmap assigned decides the button's size.
			set { this.disabledBitmap = SetBitmap(value); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn when the button is enabled.
		/// </summary>
		public Bitmap EnabledBitmap
		{
			get { return this.enabledBitmap; }
			set { this.enabledBitmap = SetBitmap(value); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn when the button is latched.
		/// </summary>
		public Bitmap LatchedBitmap
		{
			get { return this.latchedBitmap; }
			set { this.latchedBitmap = SetBitmap(value); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn while the button is pressed.
		/// </summary>
		public Bitmap PressedBitmap
		{
			get { return this.pressedBitmap; }
			set { this.pressedBitmap = SetBitmap(value); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn while the pointer is over the button.
		/// </summary>
		public Bitmap SelectedBitmap
		{
			get { return this.selectedBitmap; }
			set { this.selectedBitmap = SetBitmap(value); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn over the state bitmap.
		/// </summary>
		public Bitmap FaceBitmap
		{
			get { return this.faceBitmap; }
			// Unlike the state bitmaps, the face bitmap never changes the button's size; it is
			// drawn at FaceBitmapLocation at its own size and may be clipped.
			set { this.faceBitmap = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets where the face bitmap is drawn.
		/// </summary>
		public Point FaceBitmapLocation
		{
			get { return this.faceBitmapLocation; }
			set { this.faceBitmapLocation = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the label of the button.
		/// </summary>
		public string Label
		{
			get { return this.label; }
			set { this.label = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the rectangle the label is drawn in; the whole button when empty.
		/// </summary>
		public Rectangle LabelRectangle
		{
			get { return this.labelRectangle; }
			set { this.labelRectangle = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the horizontal alignment of the label.
		/// </summary>
		public StringAlignment LabelAlignment
		{
			get { return this.stringFormat.Alignment; }
			set { this.stringFormat.Alignment = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the vertical alignment of the label.
		/// </summary>
		public StringAlignment LabelLineAlignment
		{
			get { return this.stringFormat.LineAlignment; }
			set { this.stringFormat.LineAlignment = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the format flags of the label.
		/// </summary>
		public StringFormatFlags LabelFormatFlags
		{
			get { return this.stringFormat.FormatFlags; }
			set { this.stringFormat.FormatFlags = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the colour of the label when the button is disabled.
		/// </summary>
		public Color DisabledLabelColor
		{
			get { return this.disabledLabelColor; }
			set { this.disabledLabelColor = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the colour of the label when the button is enabled.
		/// </summary>
		public Color EnabledLabelColor
		{
			get { return this.enabledLabelColor; }
			set { this.enabledLabelColor = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the colour of the label while the button is pressed or latched.
		/// </summary>
		public Color PressedLabelColor
		{
			get { return this.pressedLabelColor; }
			set { this.pressedLabelColor = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the colour of the label while the pointer is over the button.
		/// </summary>
		public Color SelectedLabelColor
		{
			get { return this.selectedLabelColor; }
			set { this.selectedLabelColor = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets whether the button stays drawn latched.
		/// </summary>
		public bool Latched
		{
			get { return this.latched; }
			set
			{
				// Repaints only on an actual change, so setting the same value repeatedly costs
				// nothing.
				if (this.latched != value)
				{
					this.latched = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the object that contains data about the button.
		/// </summary>
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		#endregion
		#region Protected Methods

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			// Selected follows the pointer only through enter and leave, so it stays true while
			// the pointer is anywhere over the button.
			this.selected = true;
			Invalidate();
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			this.selected = false;
			Invalidate();
			base.OnMouseLeave(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.pressed = true;
			Invalidate();
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}
		/// <summary>
		/// States are checked in order: disabled, then latched or pressed with the pointer over the
		/// button, then pointer over, then enabled. Pressing and then dragging off the button draws
		/// the enabled look until the pointer returns.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Bitmap bitmap;
			Color labelColor;
			if (!Enabled)
			{
				bitmap = this.disabledBitmap;
				labelColor = this.disabledLabelColor;
			}
			else if (this.latched || (this.pressed && this.selected))
			{
				// A latched button with no latched bitmap borrows the pressed bitmap.
				bitmap = (this.latched && this.latchedBitmap != null) ? this.latchedBitmap : this.pressedBitmap;
				labelColor = this.pressedLabelColor;
			}
			else if (this.selected)
			{
				bitmap = this.selectedBitmap;
				labelColor = this.selectedLabelColor;
			}
			else
			{
				bitmap = this.enabledBitmap;
				labelColor = this.enabledLabelColor;
			}
			// Any state without its own bitmap falls back to the enabled bitmap, while the label
			// still takes that state's colour.
			if (bitmap == null)
			{
				bitmap = this.enabledBitmap;
			}
			if (bitmap != null)
			{
				// Drawn at the origin at its own pixel size, never stretched to the button.
				e.Graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
			}
			if (this.faceBitmap != null)
			{
				e.Graphics.DrawImage(this.faceBitmap, this.faceBitmapLocation.X, this.faceBitmapLocation.Y, this.faceBitmap.Width, this.faceBitmap.Height);
			}
			if (!Utility.IsEmpty(this.label))
			{
				// An empty LabelRectangle means the label is laid out over the whole client area.
				Rectangle r = this.labelRectangle.IsEmpty ? ClientRectangle : this.labelRectangle;
				using (SolidBrush brush = new SolidBrush(labelColor))
				{
					e.Graphics.DrawString(this.label, Font, brush, r, this.stringFormat);
				}
			}
			base.OnPaint(e);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// A null bitmap leaves the size as it is but still repaints, so clearing a state bitmap
		/// never shrinks the button.
		/// </summary>
		private Bitmap SetBitmap(Bitmap bitmap)
		{
			if (bitmap != null)
			{
				Size = bitmap.Size;
			}
			Invalidate();
			return bitmap;
		}

		#endregion
		#region Private Fields

		private Bitmap disabledBitmap;
		private Bitmap enabledBitmap;
		private Bitmap latchedBitmap;
		private Bitmap pressedBitmap;
		private Bitmap selectedBitmap;
		private Bitmap faceBitmap;
		private Point faceBitmapLocation;
		private string label;
		private Rectangle labelRectangle;
		private StringFormat stringFormat = new StringFormat();
		private Color disabledLabelColor = Color.Gray;
		private Color enabledLabelColor = Color.Black;
		private Color pressedLabelColor = Color.Black;
		private Color selectedLabelColor = Color.Black;
		private bool latched;
		private bool pressed;
		private bool selected;
		private object tag;

		#endregion
	}
}
