using System;
using System.Drawing;
using System.Windows.Forms;

using WellaVia.Core;

namespace WellaVia.UI
{
	/// <summary>
	/// A field that shows a text over a left, a tiled middle and a right bitmap.
	/// </summary>
	public class DisplayFieldWidget : Widget
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the bitmap drawn at the left edge.
		/// </summary>
		public Bitmap LeftBitmap
		{
			get { return this.leftBitmap; }
			set { this.leftBitmap = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the bitmap tiled between the left and the right bitmap.
		/// </summary>
		public Bitmap MiddleBitmap
		{
			get { return this.middleBitmap; }
			set { this.middleBitmap = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the bitmap drawn at the right edge.
		/// </summary>
		public Bitmap RightBitmap
		{
			get { return this.rightBitmap; }
			set { this.rightBitmap = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the text shown in the field.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value; Invalidate(); }
		}
		/// <summary>
		/// Gets or sets the colour of the text.
		/// </summary>
		public Color TextColor
		{
			get { return this.textColor; }
			set { this.textColor = value; Invalidate(); }
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// The left bitmap is drawn at x = 0, the right one flush with the right edge, and the
		/// middle one tiled in the gap between them. If the two ends meet or overlap, no middle
		/// tile is drawn.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			int left = 0;
			int right = Width;
			if (this.leftBitmap != null)
			{
				e.Graphics.DrawImage(this.leftBitmap, 0, 0, this.leftBitmap.Width, this.leftBitmap.Height);
				left = this.leftBitmap.Width;
			}
			if (this.rightBitmap != null)
			{
				right = Width - this.rightBitmap.Width;
				e.Graphics.DrawImage(this.rightBitmap, right, 0, this.rightBitmap.Width, this.rightBitmap.Height);
			}
			if (this.middleBitmap != null)
			{
				// For example, with Width 100, left and right bitmaps 10 wide and a middle bitmap
				// 30 wide, tiles start at 10, 40 and 70, and the last one is cut to 20.
				for (int x = left; x < right; x += this.middleBitmap.Width)
				{
					// The source rectangle has the same width as the target, so the last tile is
					// cropped rather than squeezed.
					int width = Math.Min(this.middleBitmap.Width, right - x);
					e.Graphics.DrawImage(this.middleBitmap, new Rectangle(x, 0, width, this.middleBitmap.Height),
						new Rectangle(0, 0, width, this.middleBitmap.Height), GraphicsUnit.Pixel);
				}
			}
			if (!Utility.IsEmpty(this.text))
			{
				using (SolidBrush brush = new SolidBrush(this.textColor))
				using (StringFormat stringFormat = new StringFormat())
				{
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.FormatFlags = StringFormatFlags.NoWrap;
					// The text is centred over the whole client area, not just the middle part,
					// and kept to a single line.
					e.Graphics.DrawString(this.text, Font, brush, ClientRectangle, stringFormat);
				}
			}
			base.OnPaint(e);
		}

		#endregion
		#region Private Fields

		private Bitmap leftBitmap;
		private Bitmap middleBitmap;
		private Bitmap rightBitmap;
		private string text;
		private Color textColor = Color.Black;

		#endregion
	}
}
