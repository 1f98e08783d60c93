using System;
using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.Console
{
	/// <summary>
	/// Shown while the program starts, until the default issue opens: the product title and the
	/// version.
	/// </summary>
	public class SplashScreenForm : CustomForm
	{
		public SplashScreenForm()
			: this("WellaVia - " + RuntimeInformation.ProductTitle)
		{
			// Only this constructor keeps the splash above other windows; subclasses using the
			// titled constructor do not get it.
			this.TopMost = true;
		}

		protected SplashScreenForm(string title)
			: base(title)
		{
			this.ClientSize = new Size(360, 160);
			// The form does not centre itself; whoever shows it sets Location.
			this.StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// Paints the frame, then the product title and the version.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paints first so the text is drawn over it.
			base.OnPaint(e);

			using (Font titleFont = new Font(this.Font.FontFamily, 28, FontStyle.Bold, GraphicsUnit.Pixel))
			using (StringFormat stringFormat = new StringFormat())
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(62, 69, 82)))
			{
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
				// The title fills the band from y 30 to 80 and the version the band from 80 to
				// 104, both centred across the full width.
				e.Graphics.DrawString(RuntimeInformation.ProductTitle, titleFont, brush, new Rectangle(0, 30, this.Width, 50), stringFormat);
				e.Graphics.DrawString(string.Format("WellaVia Version {0}.{1}.{2}", Constants.MAJOR_VERSION_NUMBER, Constants.MINOR_VERSION_NUMBER, Constants.BUILD_NUMBER),
					this.Font, brush, new Rectangle(0, 80, this.Width, 24), stringFormat);
			}
		}
	}
}
