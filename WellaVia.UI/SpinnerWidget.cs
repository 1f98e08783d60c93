/*
 * Draws a busy indicator of twelve spokes around the widget's centre and animates it with a
 * WinForms timer that the constructor starts. Every 100 ms tick, while the widget and its
 * container control are visible, moves the brightest spoke one place on and repaints. Dispose
 * releases the timer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// A busy indicator: a ring of spokes that turns while the widget is shown.
	/// </summary>
	public class SpinnerWidget : Widget
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a SpinnerWidget object.
		/// </summary>
		public SpinnerWidget()
		{
			Size = new Size(32, 32);
			this.timer = new Timer();
			this.timer.Interval = 100;
			this.timer.Tick += new EventHandler(timer_Tick);
			this.timer.Start();
		}

		#endregion
		#region Protected Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.timer.Dispose();
			}
			base.Dispose(disposing);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PointF center = new PointF(Width / 2f, Height / 2f);
			// At the default 32x32 size, spokes run from radius 7 to 14, leaving 2 pixels for the
			// round caps of the 3-pixel pen.
			float outer = Math.Min(Width, Height) / 2f - 2;
			float inner = outer / 2;
			for (int i = 0; i < SPOKES; i++)
			{
				// Adding SPOKES keeps the remainder non-negative: with step 0, spoke 11 gets (0 -
				// 11 + 12) % 12 = 1.
				int age = (this.step - i + SPOKES) % SPOKES;
				double angle = 2 * Math.PI * i / SPOKES;
				// Alpha runs from 255 at age 0 down to 72 at age 11, because 11 * 200 / 12 is 183
				// in integer division.
				using (Pen pen = new Pen(Color.FromArgb(255 - age * 200 / SPOKES, 62, 69, 82), 3))
				{
					pen.StartCap = LineCap.Round;
					pen.EndCap = LineCap.Round;
					e.Graphics.DrawLine(pen,
						center.X + (float)(inner * Math.Cos(angle)), center.Y + (float)(inner * Math.Sin(angle)),
						center.X + (float)(outer * Math.Cos(angle)), center.Y + (float)(outer * Math.Sin(angle)));
				}
			}
			base.OnPaint(e);
		}

		#endregion
		#region Private Methods

		private void timer_Tick(object sender, EventArgs e)
		{
			if (Visible && ContainerControl != null && ContainerControl.Visible)
			{
				this.step = (this.step + 1) % SPOKES;
				Invalidate();
			}
		}

		#endregion
		#region Private Fields

		private const int SPOKES = 12;
		private Timer timer;
		private int step;

		#endregion
	}
}
