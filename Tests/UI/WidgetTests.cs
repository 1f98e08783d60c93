/*
 * Drives MasterControl and BitmapButtonWidget with synthetic mouse events and off-screen painting:
 * TestMasterControl exposes the protected handlers, and each button is built from solid 40 by 20
 * bitmaps, one colour per state, so one painted pixel tells which state the button is drawn in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WellaVia.UI;
using Xunit;

namespace WellaVia.Tests.UI
{
	/// <summary>
	/// A MasterControl that a test can hand mouse input and paint requests to.
	/// </summary>
	public class TestMasterControl : MasterControl
	{
		public void Press(int x, int y)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
			// A pointer move to the spot comes first so the control sees the pointer there before
			// the button goes down; then down, click and up follow.
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
			OnMouseDown(e);
			OnMouseClick(e);
			OnMouseUp(e);
		}

		public void Hover(int x, int y)
		{
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
		}

		public Color PaintedColorAt(int x, int y)
		{
			// A new bitmap starts fully transparent, so a pixel that no widget covers reads with
			// alpha 0.
			using (Bitmap bitmap = new Bitmap(Width, Height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					OnPaint(new PaintEventArgs(graphics, ClientRectangle));
				}
				return bitmap.GetPixel(x, y);
			}
		}
	}

	public class WidgetTests
	{
		private static Bitmap Filled(Color color)
		{
			// The button takes its size from these bitmaps, which is why every button built here
			// is 40 by 20.
			Bitmap bitmap = new Bitmap(40, 20);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(color);
			}
			return bitmap;
		}

		private static BitmapButtonWidget Button(Color color, Point location)
		{
			BitmapButtonWidget button = new BitmapButtonWidget();
			button.EnabledBitmap = Filled(color);
			button.SelectedBitmap = Filled(Color.Yellow);
			button.PressedBitmap = Filled(Color.Black);
			button.LatchedBitmap = Filled(Color.Red);
			button.Location = location;
			return button;
		}

		[Fact]
		public void ClickOnAButtonRaisesItsClick()
		{
			using (TestMasterControl control = new TestMasterControl())
			{
				control.Size = new Size(200, 100);
				BitmapButtonWidget button = Button(Color.Green, new Point(10, 10));
				control.Widgets.Add(button);
				int clicks = 0;
				button.Click += delegate { clicks++; };

				// The first press falls inside the button's bounds, x 10..50 and y 10..30; the
				// second falls outside, so only one click counts.
				control.Press(20, 15);
				control.Press(100, 80);

				Assert.Equal(1, clicks);
				Assert.Equal(new Size(40, 20), button.Size);
			}
		}

		[Theory]
		[InlineData(true, true, "above")]
		[InlineData(false, true, "below")]
		[InlineData(true, false, "below")]
		public void HitTestingTakesTheLastAddedVisibleEnabledWidget(bool aboveVisible, bool aboveEnabled, string expected)
		{
			using (TestMasterControl control = new TestMasterControl())
			{
				control.Size = new Size(200, 100);
				BitmapButtonWidget below = Button(Color.Green, new Point(0, 0));
				BitmapButtonWidget above = Button(Color.Blue, new Point(20, 0));
				control.Widgets.Add(below);
				control.Widgets.Add(above);
				above.Visible = aboveVisible;
				above.Enabled = aboveEnabled;
				string clicked = null;
				below.Click += delegate { clicked = "below"; };
				above.Click += delegate { clicked = "above"; };

				// The point (30, 10) lies in both buttons, below spanning x 0..40 and above
				// 20..60, so the one added last wins unless it is hidden or disabled.
				control.Press(30, 10);

				Assert.Equal(expected, clicked);
			}
		}

		[Fact]
		public void NegativeAnchorPointCountsFromTheRightAndBottomAndFollowsLayout()
		{
			using (TestMasterControl control = new TestMasterControl())
			{
				control.Size = new Size(200, 100);
				BitmapButtonWidget button = Button(Color.Green, Point.Empty);
				button.AnchorPoint = new Point(-50, 10);
				control.Widgets.Add(button);
				// A negative X is measured from the right edge: 200 - 50 = 150.
				Assert.Equal(new Point(150, 10), button.Location);
				// A copy of the collection leaves its widgets in their container.
				new WidgetCollection(control.Widgets);

				button.AnchorPoint = new Point(5, -30);
				control.Size = new Size(300, 150);
				control.PerformLayout();

				// After the resize to 300 by 150, Y = 150 - 30 = 120, while the positive X stays
				// at 5.
				Assert.Equal(new Point(5, 120), button.Location);
			}
		}

		[Fact]
		public void ButtonIsDrawnByItsStateAndStaysLatched()
		{
			using (TestMasterControl control = new TestMasterControl())
			{
				control.Size = new Size(200, 100);
				BitmapButtonWidget button = Button(Color.Green, new Point(100, 50));
				control.Widgets.Add(button);

				Assert.Equal(Color.Green.ToArgb(), control.PaintedColorAt(105, 55).ToArgb());
				// (5, 5) lies outside the button, so nothing is painted there.
				Assert.Equal(0, control.PaintedColorAt(5, 5).A);
				control.Hover(105, 55);
				Assert.Equal(Color.Yellow.ToArgb(), control.PaintedColorAt(105, 55).ToArgb());
				button.Latched = true;
				Assert.Equal(Color.Red.ToArgb(), control.PaintedColorAt(105, 55).ToArgb());
				control.Hover(10, 10);
				// Once latched, the button keeps its latched colour after the pointer leaves.
				Assert.Equal(Color.Red.ToArgb(), control.PaintedColorAt(105, 55).ToArgb());
				button.Enabled = false;
				button.DisabledBitmap = Filled(Color.Gray);
				// A disabled button shows its disabled bitmap, even when that bitmap is set after
				// Enabled turned false.
				Assert.Equal(Color.Gray.ToArgb(), control.PaintedColorAt(105, 55).ToArgb());
			}
		}
	}
}
