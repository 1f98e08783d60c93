using System;
using System.Drawing;

namespace WellaVia.UI
{
	/// <summary>
	/// Painting helpers shared by the controls.
	/// </summary>
	public static class UIHelper
	{
		#region Painting

		/// <summary>
		/// Fills a rectangle with a colour and frames it with eight bitmaps, as ShelfControl,
		/// PopupControl and CustomForm frame themselves: the corners are drawn unscaled, the tiles
		/// are stepped through by their size and clipped at the far end.
		/// </summary>
		/// <param name="rectangle">The rectangle to fill and frame.</param>
		/// <param name="color">The colour that fills the rectangle.</param>
		/// <param name="topLeftCorner">The top left corner.</param>
		/// <param name="topTile">The tile of the top edge.</param>
		/// <param name="topRightCorner">The top right corner.</param>
		/// <param name="leftTile">The tile of the left edge.</param>
		/// <param name="rightTile">The tile of the right edge.</param>
		/// <param name="bottomLeftCorner">The bottom left corner.</param>
		/// <param name="bottomTile">The tile of the bottom edge.</param>
		/// <param name="bottomRightCorner">The bottom right corner.</param>
		/// <param name="graphics">The Graphics to paint on.</param>
		public static void PaintBitmapFrame(
			Rectangle rectangle,
			Color color,
			Bitmap topLeftCorner,
			Bitmap topTile,
			Bitmap topRightCorner,
			Bitmap leftTile,
			Bitmap rightTile,
			Bitmap bottomLeftCorner,
			Bitmap bottomTile,
			Bitmap bottomRightCorner,
			Graphics graphics)
		{
			// The fill comes first so the frame bitmaps are drawn over it. Every bitmap must be
			// non-null, since their sizes are read below.
			using (SolidBrush solidBrush = new SolidBrush(color))
			{
				graphics.FillRectangle(solidBrush, rectangle);
			}

			// Corners are drawn unscaled at the rectangle's corners; if the rectangle is smaller
			// than two corners, no tiles are drawn and the corners overlap.
			graphics.DrawImageUnscaled(topLeftCorner, rectangle.X, rectangle.Y);

			// Top tiles run from the end of the top-left corner to the start of the top-right one.
			// For example, with X 0, width 100, corners 8 wide and a tile 10 wide, tiles start at
			// 8, 18, up to 88, and the last one is cut to 4.
			int finishX = rectangle.Right - topRightCorner.Width;
			for (int x = rectangle.X + topLeftCorner.Width; x < finishX; x += topTile.Width)
			{
				// The last tile is cropped to the remaining width, never scaled.
				int width = Math.Min(topTile.Width, finishX - x);
				graphics.DrawImage(
					topTile, new Rectangle(x, rectangle.Y, width, topTile.Height),
					new Rectangle(0, 0, width, topTile.Height), GraphicsUnit.Pixel);
			}

			graphics.DrawImageUnscaled(topRightCorner, rectangle.Right - topRightCorner.Width, rectangle.Y);

			int finishY = rectangle.Bottom - bottomLeftCorner.Height;
			// Each side edge uses the heights of its own corners, because left and right corners
			// may differ in size.
			for (int y = rectangle.Y + topLeftCorner.Height; y < finishY; y += leftTile.Height)
			{
				int height = Math.Min(leftTile.Height, finishY - y);
				graphics.DrawImage(
					leftTile, new Rectangle(rectangle.X, y, leftTile.Width, height),
					new Rectangle(0, 0, leftTile.Width, height), GraphicsUnit.Pixel);
			}

			finishY = rectangle.Bottom - bottomRightCorner.Height;
			for (int y = rectangle.Y + topRightCorner.Height; y < finishY; y += rightTile.Height)
			{
				int height = Math.Min(rightTile.Height, finishY - y);
				// The right tile is aligned to the right edge by its own width, so it may be
				// narrower than the corners.
				graphics.DrawImage(
					rightTile, new Rectangle(rectangle.Right - rightTile.Width, y, rightTile.Width, height),
					new Rectangle(0, 0, rightTile.Width, height), GraphicsUnit.Pixel);
			}

			graphics.DrawImageUnscaled(bottomLeftCorner, rectangle.X, rectangle.Bottom - bottomLeftCorner.Height);

			finishX = rectangle.Right - bottomRightCorner.Width;
			for (int x = rectangle.X + bottomLeftCorner.Width; x < finishX; x += bottomTile.Width)
			{
				int width = Math.Min(bottomTile.Width, finishX - x);
				// Bottom tiles are aligned to the bottom edge by their own height.
				graphics.DrawImage(
					bottomTile, new Rectangle(x, rectangle.Bottom - bottomTile.Height, width, bottomTile.Height),
					new Rectangle(0, 0, width, bottomTile.Height), GraphicsUnit.Pixel);
			}

			graphics.DrawImageUnscaled(
				bottomRightCorner, rectangle.Right - bottomRightCorner.Width, rectangle.Bottom - bottomRightCorner.Height);
		}

		#endregion
	}
}
