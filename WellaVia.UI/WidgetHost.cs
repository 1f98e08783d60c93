using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// Holds the widgets of a MasterControl, MasterForm or MasterPanel, paints them and routes
	/// the mouse to the widget under the pointer.
	/// </summary>
	internal class WidgetHost
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of a WidgetHost object for the specified container.
		/// </summary>
		/// <param name="widgetContainer">The control that hosts the widgets.</param>
		public WidgetHost(IWidgetContainer widgetContainer)
		{
			// The root widget only holds the container's widgets. GetWidgetAtPoint turns a hit on
			// it into null, so it never becomes hot or pressed.
			this.control = widgetContainer.ContainerControl;
			this.rootWidget = new Widget();
			this.rootWidget.WidgetContainer = widgetContainer;
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets the widgets of the container.
		/// </summary>
		public WidgetCollection Widgets
		{
			get
			{
				return this.rootWidget.Widgets;
			}
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Paints the widgets, in the order they were added, over what the control painted.
		/// </summary>
		/// <param name="e">The PaintEventArgs of the control.</param>
		public void Paint(PaintEventArgs e)
		{
			// AutoScrollPosition is zero or negative. Scrolled down 100 px it is (0,-100): a clip
			// rectangle at y 0 becomes y 100 in widget coordinates, and the transform draws a
			// widget at y 100 at the top of the client area.
			Point scroll = this.control.AutoScrollPosition;
			Rectangle clipRectangle = e.ClipRectangle;
			clipRectangle.Offset(-scroll.X, -scroll.Y);
			// The container restores the transform afterwards, so the control's later painting is
			// not shifted.
			GraphicsContainer container = e.Graphics.BeginContainer();
			e.Graphics.TranslateTransform(scroll.X, scroll.Y);
			this.rootWidget.RaisePaint(new PaintEventArgs(e.Graphics, clipRectangle));
			e.Graphics.EndContainer(container);
		}

		/// <summary>
		/// Returns the topmost widget at the specified point of the control, or null.
		/// </summary>
		/// <param name="point">A point in the control's client coordinates.</param>
		/// <returns>The widget at the point; null when there is none.</returns>
		public Widget GetWidgetAtPoint(Point point)
		{
			Point scroll = this.control.AutoScrollPosition;
			// Client to widget coordinates, as in Paint. With AutoScrollPosition (0,-100), client
			// point (10,20) becomes (10,120).
			point.Offset(-scroll.X, -scroll.Y);
			Widget widget = this.rootWidget.GetWidgetAtPoint(point);
			return (widget == this.rootWidget) ? null : widget;
		}

		/// <summary>
		/// Routes a mouse move to the widget under the pointer, or to the pressed widget.
		/// </summary>
		/// <returns>true if the pointer is over a widget or a widget is pressed.</returns>
		public bool MouseMove(MouseEventArgs e)
		{
			SetHotWidget(GetWidgetAtPoint(e.Location), e);
			// While a button is held, moves go to the pressed widget even outside it. The hot
			// widget is still updated, so enter and leave events fire.
			Widget widget = (this.pressedWidget != null) ? this.pressedWidget : this.hotWidget;
			if (widget != null)
			{
				widget.RaiseMouseMove(ToWidget(widget, e));
			}
			return (widget != null);
		}

		/// <summary>
		/// Routes a mouse button press to the widget under the pointer.
		/// </summary>
		/// <returns>true if a widget was pressed.</returns>
		public bool MouseDown(MouseEventArgs e)
		{
			// The hot widget is updated first, so a press with no move before it still hits the
			// widget under the pointer.
			SetHotWidget(GetWidgetAtPoint(e.Location), e);
			this.pressedWidget = this.hotWidget;
			if (this.pressedWidget != null)
			{
				this.pressedWidget.RaiseMouseDown(ToWidget(this.pressedWidget, e));
			}
			return (this.pressedWidget != null);
		}

		/// <summary>
		/// Routes a mouse button release to the pressed widget.
		/// </summary>
		public void MouseUp(MouseEventArgs e)
		{
			Widget widget = this.pressedWidget;
			// This is cleared before the event is raised, so it is null even if the handler
			// throws.
			this.pressedWidget = null;
			if (widget != null)
			{
				widget.RaiseMouseUp(ToWidget(widget, e));
			}
			SetHotWidget(GetWidgetAtPoint(e.Location), e);
		}

		/// <summary>
		/// Routes a click to the pressed widget when the pointer is still over it.
		/// </summary>
		public void MouseClick(MouseEventArgs e)
		{
			Widget widget = GetWidgetAtPoint(e.Location);
			// Windows Forms raises MouseClick before MouseUp, so pressedWidget is still set here.
			// A release over another widget gives no click.
			if (widget != null && widget == this.pressedWidget)
			{
				widget.RaiseMouseClick(ToWidget(widget, e));
			}
		}

		/// <summary>
		/// Routes a double-click to the pressed widget when the pointer is still over it.
		/// </summary>
		public void MouseDoubleClick(MouseEventArgs e)
		{
			Widget widget = GetWidgetAtPoint(e.Location);
			if (widget != null && widget == this.pressedWidget)
			{
				widget.RaiseMouseDoubleClick(ToWidget(widget, e));
			}
		}

		/// <summary>
		/// Tells the widget under the pointer that the pointer left the control.
		/// </summary>
		public void MouseLeave()
		{
			SetHotWidget(null, null);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// e may be null only when widget is null, since e is used only to raise MouseEnter. The
		/// control's cursor is saved on entering the first widget and restored only when the
		/// pointer is over no widget, so moving between widgets keeps the original.
		/// </summary>
		private void SetHotWidget(Widget widget, MouseEventArgs e)
		{
			if (widget == this.hotWidget)
			{
				return;
			}
			if (this.hotWidget != null)
			{
				this.hotWidget.RaiseMouseLeave(System.EventArgs.Empty);
			}
			this.hotWidget = widget;
			if (widget != null)
			{
				if (this.savedCursor == null)
				{
					this.savedCursor = this.control.Cursor;
				}
				this.control.Cursor = widget.Cursor;
				widget.RaiseMouseEnter(ToWidget(widget, e));
			}
			else if (this.savedCursor != null)
			{
				this.control.Cursor = this.savedCursor;
				this.savedCursor = null;
			}
		}

		private MouseEventArgs ToWidget(Widget widget, MouseEventArgs e)
		{
			Point scroll = this.control.AutoScrollPosition;
			// This uses the same scroll offset as GetWidgetAtPoint, so the widget receives the
			// point that was hit-tested.
			Point point = widget.PointToContainerControl(new Point(e.X - scroll.X, e.Y - scroll.Y));
			return new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta);
		}

		#endregion
		#region Private Fields

		private ScrollableControl control;
		private Widget rootWidget;
		private Widget hotWidget;
		private Widget pressedWidget;
		private Cursor savedCursor;

		#endregion
	}
}
