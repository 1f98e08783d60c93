/*
 * A modal About box built on SplashScreenForm, in which one OK button widget and the Escape and
 * Enter keys each close it by setting DialogResult to OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WellaVia.UI;

namespace WellaVia.Console
{
	/// <summary>
	/// Shows the product title and the version of the program until the user closes it.
	/// </summary>
	public class AboutScreenForm : SplashScreenForm
	{
		public AboutScreenForm()
			: base("About WellaVia")
		{
			this.bitmapButtonWidgetOK = new BitmapButtonWidget();
			this.bitmapButtonWidgetOK.DisabledBitmap = GradientImages.SmallSingleButtonDisabled;
			this.bitmapButtonWidgetOK.EnabledBitmap = GradientImages.SmallSingleButtonEnabled;
			this.bitmapButtonWidgetOK.PressedBitmap = GradientImages.SmallSingleButtonPressed;
			this.bitmapButtonWidgetOK.SelectedBitmap = GradientImages.SmallSingleButtonSelected;
			this.bitmapButtonWidgetOK.Font = new Font(this.Font, FontStyle.Bold);
			this.bitmapButtonWidgetOK.Label = "OK";
			this.bitmapButtonWidgetOK.LabelAlignment = StringAlignment.Center;
			this.bitmapButtonWidgetOK.LabelLineAlignment = StringAlignment.Center;
			this.bitmapButtonWidgetOK.Click += new EventHandler(bitmapButtonWidgetOK_Click);
			// The button's size comes from the bitmaps set above, so this line must follow them;
			// the anchor leaves a 10-pixel margin to the form's right and bottom edges.
			this.bitmapButtonWidgetOK.AnchorPoint = new Point(this.Width - this.bitmapButtonWidgetOK.Width - 10, this.Height - this.bitmapButtonWidgetOK.Height - 10);
			this.Widgets.Add(this.bitmapButtonWidgetOK);
		}

		/// <summary>
		/// Closes the form with Escape or Enter.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Keys.Escape and Keys.Enter convert to the characters 27 and 13 that KeyPress
			// reports.
			if (e.KeyChar == Convert.ToChar(Keys.Escape) || e.KeyChar == Convert.ToChar(Keys.Enter))
			{
				e.Handled = true;
				// Setting DialogResult on a form shown with ShowDialog closes it.
				this.DialogResult = DialogResult.OK;
			}
			// The base call still raises KeyPress for other handlers.
			base.OnKeyPress(e);
		}

		private void bitmapButtonWidgetOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private BitmapButtonWidget bitmapButtonWidgetOK;
	}
}
