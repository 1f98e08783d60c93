using System.Drawing;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// An object that contains widgets: a control that hosts them, or a widget with children.
	/// </summary>
	public interface IWidgetContainer
	{
		/// <summary>
		/// Gets the control that the widgets are drawn on.
		/// </summary>
		ScrollableControl ContainerControl { get; }

		/// <summary>
		/// Computes the location of the specified point in relation to the container control.
		/// </summary>
		Point PointToContainerControl(Point point);

		/// <summary>
		/// Computes the location of the specified rectangle in relation to the container control.
		/// </summary>
		Rectangle RectangleToContainerControl(Rectangle rectangle);
	}

	/// <summary>
	/// The location where the help of a widget can be shown.
	/// </summary>
	public enum HelpLocation
	{
		/// <summary>
		/// Hide is the only value declared, so a HelpLocation here can only mean the help is not
		/// shown.
		/// </summary>
		Hide
	}
}
