/*
 * Draws its own window frame from eight bitmaps: four corners drawn once and four edge tiles
 * repeated along the sides, each row or column of tiles cut short so it stops at the next corner.
 * Background painting is suppressed; OnPaint fills the form with a vertical grey gradient, draws
 * the frame over the edges, then writes an optional bold title near the top left. The titled
 * constructor must run for the insets, bold font and title format to exist. Every size change
 * rebuilds a window region that trims a few pixels at both top corners so they look rounded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using WellaVia.UI;

namespace WellaVia.Console
{
	public class CustomForm : MasterForm
	{
		/// <summary>
		/// Leaves the insets at zero, the title null and boldFont and stringFormatTitle unassigned;
		/// with a null title OnPaint never touches the bold font, and Dispose skips both objects
		/// because it checks boldFont first.
		/// </summary>
		public CustomForm()
		{
		
		}
		
		public CustomForm(string title)
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, which sets the form's Font that this bold variant
			// is derived from.
			this.boldFont = new Font(this.Font, FontStyle.Bold);

			this.AllowResize = false;
			this.DisableMove = true;

			// The insets are the thicknesses of the edge tiles, so ApplicationRectangle is the
			// area inside the frame.
			this.leftInset = this.bitmapLeftTile.Width;
			this.topInset = this.bitmapTopTile.Height;
			this.rightInset = this.bitmapRightTile.Width;
			this.bottomInset = this.bitmapBottomTile.Height;

			this.title = title;

			// One left-aligned line, vertically centred in its box and never wrapped.
			this.stringFormatTitle = new StringFormat();
			this.stringFormatTitle.Alignment = StringAlignment.Near;
			this.stringFormatTitle.FormatFlags = StringFormatFlags.NoWrap;
			this.stringFormatTitle.LineAlignment = StringAlignment.Center;
			this.stringFormatTitle.Trimming = StringTrimming.None;
		}

		#region Protected Overrides

		/// <summary>
		/// Suppresses the default background painting.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// Paints the custom form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The brush is sized to the inner area, but the fill covers the whole client area; the
			// frame bitmaps drawn next cover the edges.
			using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(this.ApplicationRectangle, Color.FromArgb(0xBE, 0xBF, 0xC1), Color.FromArgb(0xE8, 0xE8, 0xEA), LinearGradientMode.Vertical))
			{
				e.Graphics.FillRectangle(linearGradientBrush, this.ClientRectangle);
			}

			e.Graphics.DrawImageUnscaled(this.bitmapTopLeftCorner, 0, 0);

			int rightMarginX = this.Width - this.bitmapTopRightCorner.Width;
			int bottomMarginY = this.Height - this.bitmapBottomLeftCorner.Height;

			// Example: top-left corner 6 px wide, tile 10 px, form 40 px, top-right corner 6 px
			// gives rightMarginX 34; tiles land at x 6, 16 and 26, and the last is cut to min(10,
			// 34 - 26) = 8 px.
			for (int drawX = this.bitmapTopLeftCorner.Width; drawX < rightMarginX; drawX += this.bitmapTopTile.Width)
			{
				int drawWidth = Math.Min(this.bitmapTopTile.Width, rightMarginX - drawX);
				// Source and destination rectangles have the same size, so a short last tile is
				// cropped from its left part rather than scaled.
				e.Graphics.DrawImage(this.bitmapTopTile, new Rectangle(drawX, 0, drawWidth, this.bitmapTopTile.Height), new Rectangle(0, 0, drawWidth, this.bitmapTopTile.Height), GraphicsUnit.Pixel);
			}

			e.Graphics.DrawImageUnscaled(this.bitmapTopRightCorner, this.Width - this.bitmapTopRightCorner.Width, 0);

			// Runs from below the top-left corner down to the top of the bottom-left corner.
			for (int drawY = this.bitmapTopLeftCorner.Height; drawY < bottomMarginY; drawY += this.bitmapLeftTile.Height)
			{
				int drawHeight = Math.Min(this.bitmapLeftTile.Height, bottomMarginY - drawY);
				e.Graphics.DrawImage(this.bitmapLeftTile, new Rectangle(0, drawY, this.bitmapLeftTile.Width, drawHeight), new Rectangle(0, 0, this.bitmapLeftTile.Width, drawHeight), GraphicsUnit.Pixel);
			}

			int rightTileBottomMarginY = this.Height - this.bitmapBottomRightCorner.Height;

			// Bounded by the right-hand corners' heights, so the two sides may use corners of
			// different sizes.
			for (int drawY = this.bitmapTopRightCorner.Height; drawY < rightTileBottomMarginY; drawY += this.bitmapRightTile.Height)
			{
				int drawHeight = Math.Min(this.bitmapRightTile.Height, rightTileBottomMarginY - drawY);
				e.Graphics.DrawImage(this.bitmapRightTile, new Rectangle(this.Width - this.bitmapRightTile.Width, drawY, this.bitmapRightTile.Width, drawHeight), new Rectangle(0, 0, this.bitmapRightTile.Width, drawHeight), GraphicsUnit.Pixel);
			}

			e.Graphics.DrawImageUnscaled(this.bitmapBottomLeftCorner, 0, this.Height - this.bitmapBottomLeftCorner.Height);

			int bottomTileRightMarginX = this.Width - this.bitmapBottomRightCorner.Width;

			for (int drawX = this.bitmapBottomLeftCorner.Width; drawX < bottomTileRightMarginX; drawX += this.bitmapBottomTile.Width)
			{
				int drawWidth = Math.Min(this.bitmapBottomTile.Width, bottomTileRightMarginX - drawX);
				e.Graphics.DrawImage(this.bitmapBottomTile, new Rectangle(drawX, this.Height - this.bitmapBottomTile.Height, drawWidth, this.bitmapBottomTile.Height), new Rectangle(0, 0, drawWidth, this.bitmapBottomTile.Height), GraphicsUnit.Pixel);
			}

			e.Graphics.DrawImageUnscaled(this.bitmapBottomRightCorner, this.Width - this.bitmapBottomRightCorner.Width, this.Height - this.bitmapBottomRightCorner.Height);

			// The title box starts at (8, 4) and is one bold-font line high.
			if (this.title != null)
			{
				using (SolidBrush brush = new SolidBrush(Color.Black))
				{
					e.Graphics.DrawString(this.title, this.boldFont, brush, new Rectangle(8, 4, this.Width - 8, this.boldFont.Height), this.stringFormatTitle);
				}
			}

			// Called last so whatever the base paint draws lands over the frame and title.
			base.OnPaint(e);
		}

		/// <summary>
		/// Rounds the edges of the form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// Rebuilt on each resize because the right-hand exclusions depend on the current
			// Width.
			this.RoundFormEdges();
		}

		#endregion

		#region Private Properties

		private Rectangle ApplicationRectangle
		{
			get { return new Rectangle(this.leftInset, this.topInset, this.Width - this.leftInset - this.rightInset, this.Height - this.topInset - this.bottomInset); }
		}

		#endregion

		#region Private Helpers

		/// <summary>
		/// Rounds the edges of the form.
		/// </summary>
		private void RoundFormEdges()
		{
			// Rows 0 to 5 lose 6, 4, 3, 2, 1 and 1 pixels at the left edge, a stepped curve; the
			// right side mirrors it from Width, and the bottom corners stay square.
			Region region = new Region(this.ClientRectangle);
			region.Exclude(new Rectangle(0, 0, 6, 1));
			region.Exclude(new Rectangle(0, 1, 4, 1));
			region.Exclude(new Rectangle(0, 2, 3, 1));
			region.Exclude(new Rectangle(0, 3, 2, 1));
			region.Exclude(new Rectangle(0, 4, 1, 2));

			region.Exclude(new Rectangle(this.Width - 6, 0, 6, 1));
			region.Exclude(new Rectangle(this.Width - 4, 1, 4, 1));
			region.Exclude(new Rectangle(this.Width - 3, 2, 3, 1));
			region.Exclude(new Rectangle(this.Width - 2, 3, 2, 1));
			region.Exclude(new Rectangle(this.Width - 1, 4, 1, 2));

			this.Region = region;
		}

		#endregion

		/// <summary>
		/// Frame pieces taken from GradientImages; OnPaint and the titled constructor read their
		/// sizes.
		/// </summary>
		private Bitmap bitmapTopLeftCorner = GradientImages.WindowFrameTopLeftCorner;
		private Bitmap bitmapTopTile = GradientImages.WindowFrameTopTile;
		private Bitmap bitmapTopRightCorner = GradientImages.WindowFrameTopRightCorner;
		private Bitmap bitmapLeftTile = GradientImages.WindowFrameLeftTile;
		private Bitmap bitmapRightTile = GradientImages.WindowFrameRightTile;
		private Bitmap bitmapBottomLeftCorner = GradientImages.WindowFrameBottomLeftCorner;
		private Bitmap bitmapBottomTile = GradientImages.WindowFrameBottomTile;
		private Bitmap bitmapBottomRightCorner = GradientImages.WindowFrameBottomRightCorner;

		private Font boldFont;
		private int leftInset;
		private int topInset;
		private int rightInset;
		private int bottomInset;
		private StringFormat stringFormatTitle;
		private string title;
		private IContainer components;
		private Timer timerShowBackgroundMessageForm;
		private Timer timerMinimumVisibility;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// stringFormatTitle is disposed under the boldFont check because only the titled
			// constructor creates both.
			if (disposing && boldFont != null)
			{
				boldFont.Dispose();
				stringFormatTitle.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerShowBackgroundMessageForm = new System.Windows.Forms.Timer(this.components);
			this.timerMinimumVisibility = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerShowBackgroundMessageForm
			// 
			this.timerShowBackgroundMessageForm.Interval = 1500;
			// 
			// CustomForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(306, 435);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.MinimizeBox = false;
			this.Name = "CustomForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Message Form";
			this.ResumeLayout(false);

		}
	}
}
