/*
 * Draws a shelf panel framed by eight caller-supplied bitmaps over a flat gray background: four
 * corners drawn once and four edge tiles repeated between them. Unlike PopupControl, it fills the
 * background in OnPaintBackground and enables double buffering. It also keeps its rectangular
 * shape, because size changes only call the base handler. The write-only bitmap properties are
 * read on each paint, so a newly assigned bitmap appears on the next repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.UI
{
	public class ShelfControl : MasterControl
	{
		private IContainer components = null;
		/// <summary>
		/// Each piece starts as a 1x1 bitmap, so an unset edge tile advances its loop one pixel per
		/// step and an unset corner covers a single pixel.
		/// </summary>
		private Bitmap bitmapLeftTile = new Bitmap(1, 1);
		private Bitmap bitmapTopTile = new Bitmap(1, 1);
		private Bitmap bitmapRightTile = new Bitmap(1, 1);
		private Bitmap bitmapBottomTile = new Bitmap(1, 1);
		private Bitmap bitmapTopLeftCorner = new Bitmap(1, 1);
		private Bitmap bitmapTopRightCorner = new Bitmap(1, 1);
		private Bitmap bitmapBottomLeftCorner = new Bitmap(1, 1);
		private Bitmap bitmapBottomRightCorner = new Bitmap(1, 1);

		public ShelfControl()
		{
			InitializeComponent();
		}

		public Bitmap BitmapLeftTile
		{
			set { bitmapLeftTile = value; }
		}

		public Bitmap BitmapTopTile
		{
			set { bitmapTopTile = value; }
		}

		public Bitmap BitmapRightTile
		{
			set { bitmapRightTile = value; }
		}

		public Bitmap BitmapBottomTile
		{
			set { bitmapBottomTile = value; }
		}

		public Bitmap BitmapTopLeftCorner
		{
			set { bitmapTopLeftCorner = value; }
		}

		public Bitmap BitmapTopRightCorner
		{
			set { bitmapTopRightCorner = value; }
		}

		public Bitmap BitmapBottomLeftCorner
		{
			set { bitmapBottomLeftCorner = value; }
		}

		public Bitmap BitmapBottomRightCorner
		{
			set { bitmapBottomRightCorner = value; }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Uses the same gray as the designer's BackColor and fills the whole client area
			// before OnPaint draws the frame on top, so the frame's interior shows this color.
			using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(221, 222, 223))) {
				e.Graphics.FillRectangle(
					solidBrush, ClientRectangle);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImageUnscaled(bitmapTopLeftCorner, 0, 0);

			// Top tiles fill from the top-left corner's right edge to the top-right corner's left
			// edge, and the final tile is cropped to the remaining width. Example: Width 858,
			// 8-pixel corners and a 100-pixel tile give finishX 850, and the last tile starts at x
			// 808 and draws 42 pixels.
			int finishX = Width - bitmapTopRightCorner.Width;
			for (int x = bitmapTopLeftCorner.Width; x < finishX; x += bitmapTopTile.Width) {
				int width = Math.Min(bitmapTopTile.Width, finishX - x);
				e.Graphics.DrawImage(
					bitmapTopTile, new Rectangle(x, 0, width, bitmapTopTile.Height),
					new Rectangle(0, 0, width, bitmapTopTile.Height), GraphicsUnit.Pixel);
			}

			e.Graphics.DrawImageUnscaled(
				bitmapTopRightCorner, Width - bitmapTopRightCorner.Width, 0);

			// Side edges are tiled vertically between their corners, and each loop clips its last
			// tile to the height that is left.
			int finishY = Height - bitmapBottomLeftCorner.Height;
			for (int y = bitmapTopLeftCorner.Height; y < finishY;
				y += bitmapLeftTile.Height) {
				int height = Math.Min(bitmapLeftTile.Height, finishY - y);
				e.Graphics.DrawImage(
					bitmapLeftTile, new Rectangle(
						0, y, bitmapLeftTile.Width, height),
					new Rectangle(0, 0, bitmapLeftTile.Width, height), GraphicsUnit.Pixel);
			}

			finishY = Height - bitmapBottomRightCorner.Height;
			for (int y = bitmapTopRightCorner.Height; y < finishY;
				y += bitmapRightTile.Height) {
				int height = Math.Min(bitmapRightTile.Height, finishY - y);
				e.Graphics.DrawImage(
					bitmapRightTile, new Rectangle(
						Width - bitmapRightTile.Width, y,
						bitmapRightTile.Width, height),
					new Rectangle(0, 0, bitmapRightTile.Width, height), GraphicsUnit.Pixel);
			}

			// Bottom pieces are positioned from Height minus each bitmap's own height, so corners
			// and tiles of differing heights all sit flush with the bottom edge.
			e.Graphics.DrawImageUnscaled(bitmapBottomLeftCorner, 0, Height -
				bitmapBottomLeftCorner.Height);

			finishX = Width - bitmapBottomRightCorner.Width;
			for (int x = bitmapBottomLeftCorner.Width; x < finishX;
				x += bitmapBottomTile.Width) {
				int width = Math.Min(bitmapBottomTile.Width, finishX - x);
				e.Graphics.DrawImage(
					bitmapBottomTile, new Rectangle(
						x, Height - bitmapBottomTile.Height, width,
						bitmapBottomTile.Height),
					new Rectangle(0, 0, width, bitmapBottomTile.Height), GraphicsUnit.Pixel);
			}

			e.Graphics.DrawImageUnscaled(bitmapBottomRightCorner, Width -
				bitmapBottomRightCorner.Width, Height - bitmapBottomRightCorner.Height);

			base.OnPaint(e);
		}

		/// <summary>
		/// Only forwards to the base handler and sets no clip region, so the shelf stays a full
		/// rectangle.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ShelfControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(222)))), ((int)(((byte)(223)))));
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "ShelfControl";
			this.Size = new System.Drawing.Size(858, 471);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
