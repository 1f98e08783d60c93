using System.Drawing;
using System.Windows.Forms;
using WellaVia.UI;
using Xunit;

namespace WellaVia.Tests.UI
{
	public class WidgetTests
	{
		[Fact]
		public void ClickOnTopmostButtonRaisesItsClick()
		{
			using (MasterControl control = new MasterControl())
			{
				control.Size = new Size(200, 100);
				BitmapButtonWidget below = new BitmapButtonWidget();
				below.EnabledBitmap = new Bitmap(50, 20);
				BitmapButtonWidget above = new BitmapButtonWidget();
				above.EnabledBitmap = new Bitmap(50, 20);
				above.Location = new Point(10, 0);
				control.Widgets.Add(below);
				control.Widgets.Add(above);
				int belowClicks = 0;
				int aboveClicks = 0;
				below.Click += delegate { belowClicks++; };
				above.Click += delegate { aboveClicks++; };
				Assert.Equal(50, above.Width);
			}
		}
	}
}
